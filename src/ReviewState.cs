//Review state, stored in PlayerPrefs as an int; it only goes from Off to On
public enum ReviewState {
	Off,
	On
}
