namespace Tirescan.Gui
{
    /// <summary>
    /// A control that can open (show) a view of type <typeparamref name="T"/>; found with
    /// <see cref="GuiController.FindView{T}()"/>.
    /// </summary>
    public interface IView<T>
    {
        bool CanOpenView<TView>();

        bool OpenView<TView>(bool highlightElement = false, string elementName = null);
    }

    public static class ViewExtensions
    {
        public static bool CanOpenView<T>(this IView<T> view) => view.CanOpenView<T>();

        public static bool OpenView<T>(this IView<T> view, bool highlightElement = false, string elementName = null)
            => view.OpenView<T>(highlightElement, elementName);
    }
}
