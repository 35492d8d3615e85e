/*
 * Shared float depth constants for scene objects; LevelComponentDefault has no initializer, so it
 * is 0.
 */
namespace Garlalor.WarriorMonk {
	public static class ObjectDepth {
        public static readonly float LevelComponentDefault;

        public static readonly float PlayerCamera = -200f;   
        public static readonly float Ground = .5f;
        public static readonly float Player = -5f;
	}
}
