/*
 * Pairs a headset vendor value with the name shown for it in the settings UI.
 */
using _talraNo.Headsets;

namespace _talraNo.Data.Settings.UI;

public record HeadsetVendorItem( Vendor Vendor, string Name );
