/*
 * Declares a dialer page whose generic base class binds it to DialerPageVm.
 */
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Dialer.UI;

public class DialerPageReactive : BaseSollavexReactivePage<DialerPageVm> {
    public DialerPageReactive() {
    }
}
