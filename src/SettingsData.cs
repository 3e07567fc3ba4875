/*
 * Serializable wrapper holding the on/off flags of all settings.
 */
using System;

[Serializable] public class SettingsData {
	public bool[] settings;
}
