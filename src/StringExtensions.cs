/*
 * Turns the XML entities of a string back into characters, &amp; last.
 */
public static class StringExtensions {

	public static string UnescapeXML(this string s) {
		return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
	}
}
