/*
 * The languages the strings are loaded for; the name starts the strings file name.
 */
public enum LanguageCode {
	ZH
}
