//Music and sound effect play state, stored in PlayerPrefs as an int
public enum AudioState {
	turnOn,
	turnOff
}
