// The game's own namespaces that files import but that hold nothing.
namespace Garlalor.Kit { }
namespace Garlalor.UI { }
namespace Garlalor.Event { }
namespace Garlalor.ExtensionMethods { }
namespace Garlalor.Components { }
namespace Garlalor.Localization { }
namespace Garlalor.Utils.Debugging { }
namespace Garlalor.WarriorMonk.Model { }
namespace Garlalor.WarriorMonk.Socials { }
namespace Garlalor.WarriorMonk.Components { }
namespace Garlalor.WarriorMonk.Purchase { }
