namespace eTraining.ViewModels
{
    /// <summary>
    /// A page that the module's MainWindowViewModel shows in its ContentControl.
    /// </summary>
    public interface IPageViewModel
    {
        string Name { get; }
    }
}
