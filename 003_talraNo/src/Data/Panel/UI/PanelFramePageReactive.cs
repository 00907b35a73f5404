/*
 * Declares a ReactiveUI page typed to PanelFramePageVm, with an empty constructor.
 */
#nullable enable
using ReactiveUI;

namespace _talraNo.Data.Panel.UI;

public class PanelFramePageReactive : ReactivePage<PanelFramePageVm>
{

    public PanelFramePageReactive()
    {
        
    }
}
