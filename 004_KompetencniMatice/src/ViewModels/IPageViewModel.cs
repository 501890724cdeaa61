using KompetencniMatice.Models;

namespace KompetencniMatice.ViewModels
{
    /// <summary>
    /// A page of the module, the same as eTraining's.
    /// </summary>
    public interface IPageViewModel : eTraining.ViewModels.IPageViewModel
    {
    }

    public delegate void EventHandlerZatmavit(bool zatmavit);
    public delegate void EventHandlerZpet();
    public delegate void EventHandlerZpetSNovymZam(Zamestnanec zam);
}
