namespace _talraNo.Headsets;

public enum Vendor
{
    /// <summary>
    /// Fenlario is 0, so it is the default vendor value.
    /// </summary>
    Fenlario = 0,
    Yealink, 
    Plantronics
}
