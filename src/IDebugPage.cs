/// <summary>
/// A debug page that has a title and draws its own contents.
/// </summary>
public interface IDebugPage
{
    string Title { get; }
    void Draw();
}
