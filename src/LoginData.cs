/*
 * Plain holder for login credentials, login type and device id.
 */
using UnityEngine;

public class LoginData {

	public string password;
	public string email;
	public string LoginType;
    public string deviceId;
}
