namespace Alsadex.ViewModels
{
    /// <summary>
    /// The view model base of KompetencniMatice under this module's name.
    /// </summary>
    public class ViewModelBase : KompetencniMatice.ViewModels.ViewModelBase
    {
    }
}
