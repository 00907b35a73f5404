namespace _talraNo.Data.Contacts;

/// <summary>
/// A representation of a chat participant, which cen either be a normal number or a bridged number.
/// </summary>
/// <param name="Number">The number of the participant</param>
/// <param name="Bridge">The bridge number if the participant is a bridged number</param>
public record ChatParty(string Number, string Bridge = "") {
    public string Value {
        get {
            // A null or empty Bridge gives the plain number. Otherwise Number "200" with Bridge
            // "10" gives "200@10".
            if (!string.IsNullOrEmpty(Bridge)) {
                return $"{Number}@{Bridge}";
            }

            return Number;
        }
    }
}
