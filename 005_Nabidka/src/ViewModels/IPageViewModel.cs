using System.Collections.ObjectModel;
using KompetencniMatice.Models;

namespace Nabidka.ViewModels
{
    /// <summary>
    /// A page of the module, the same as KompetencniMatice's.
    /// </summary>
    public interface IPageViewModel : KompetencniMatice.ViewModels.IPageViewModel
    {
    }

    public delegate void EventHandlerZatmavit(bool zatmavit);
    public delegate void EventHandlerZpet();
    public delegate void EventHandlerZpetSNovymInzeratem(Inzerat inzerat);
    public delegate void EventHandlerZpetSNovymiInzeraty(ObservableCollection<Inzerat> inzeraty);
}
