namespace _talraNo.Data.Network.MyPhone.Authentication
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.AccessToken))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.OptionsResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.WebClientLoginResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.TwoFactorAuthResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.UpdateAccessTokenResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.SessionRequest))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::_talraNo.Data.Network.MyPhone.Authentication.WebClientLoginPayload))]
    public partial class AuthenticationJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
