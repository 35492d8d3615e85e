/*
 * Values shared across screens.
 */
public static class Constants {
	public const float ORTHOGRAPHIC_SIZE_10 = 10f;
}
