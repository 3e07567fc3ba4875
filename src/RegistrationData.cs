/// <summary>
/// Plain holder of registration and device details, all kept as strings.
/// </summary>
public class RegistrationData
{
    public string userName,
    name,
    email,
    mobile,
    countryName,
    password,
    registrationType,
    deviceId,
    socialId,
    referalCode,
    deviceName,
    deviceOs,
    deviceRam,
    deviceModel,
    deviceProcessor;
}
