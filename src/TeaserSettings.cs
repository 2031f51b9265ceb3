/*
 * Build-wide switch between teaser and full versions, defaulting to full.
 */
using UnityEngine;

public class TeaserSettings {
	public const int TEASER_LEVELS = 10;
	public enum Teaser{ TEASER_VERSION, FULL_VERSION }
	public static Teaser teaser = Teaser.FULL_VERSION;
}
