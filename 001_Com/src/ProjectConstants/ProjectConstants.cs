/*
 * Project-wide constants: Unity layer indices with helpers that turn lists of layers into bit
 * masks, and scene names as separate constants plus one array listing them.
 */
namespace ProjectConstants
{
	/// <summary>
	/// These values are layer indices, not masks; pass them through onlyIncluding or everythingBut
	/// wherever a layer mask is expected, such as in raycasts.
	/// </summary>
	public static class Layers
	{
    public const int DEFAULT = 0;
    public const int TRANSPARENT_FX = 1;
    public const int IGNORE_RAYCAST = 2;
    public const int WATER = 4;
    public const int UI = 5;
    public const int PLATFORM = 8;
    public const int GLOBAL_PROJECTOR_LAYER = 9;
    public const int ENEMY = 10;
    public const int PROJECTILE = 11;
    public const int ENTITY_TRIGGER_AREA = 12;
    public const int INTERACTION_TRIGGER = 13;
    public const int PROPS = 14;
    public const int COLLECTIBLE = 15;
		
		/// <summary>
		/// Builds a layer mask by setting bit i for each given layer i. For example,
		/// onlyIncluding(PLATFORM, ENEMY) sets bits 8 and 10, giving 256 + 1024 = 1280. With no
		/// arguments the mask is 0.
		/// </summary>
		public static int onlyIncluding(params int[] layers)
		{
			int l = 0;
			for (int i = 0; i < layers.Length; i++)
			{
				// The & 31 keeps the index in 0..31, so a value such as 33 wraps to bit 1 instead
				// of failing. Repeating a layer leaves the mask unchanged because OR adds nothing
				// new.
				l |= 1 << (layers[i] & 31);
			}
			return l;
		}
		
		/// <summary>
		/// Inverts the onlyIncluding mask so every bit is set except the given layers.
		/// everythingBut(IGNORE_RAYCAST) clears only bit 2, giving ~4 = -5. With no arguments the
		/// result is -1, which covers all 32 layers.
		/// </summary>
		public static int everythingBut(params int[] layers)
		{
			return ~Layers.onlyIncluding(layers);
		}
	}
	
	/// <summary>
	/// Each constant's value matches an entry in AllScenes, but the two are written separately, so
	/// adding or renaming a scene means editing both places.
	/// </summary>
	public static class Scenes
	{
		public const string SPLASH = "Splash";
		public const string TITLE = "Title";
    public const string LEVEL_SELECTION = "LevelSelection";
		public const string STORE = "Store";
		public const string OPENING_MOVIE = "OpeningMovie";
		public const string NAV_TUT1 = "NavTut1";
		public const string NAV_TUT2 = "NavTut2";
		public const string CBT_TUT1 = "CbtTut1";
		public const string GADGET_LEVEL_DASH_BOOTS = "GadgetLevel_DashBoots";
		public const string LSR_DSC_TUT1 = "LsrDscTut1";
		public const string NAV_TUT3 = "NavTut3";
		public const string CBT_TUT2 = "CbtTut2";
		public const string GADGET_LEVEL_IRIS = "GadgetLevel_IRIS";
		public const string LSR_DSC_TUT2 = "LsrDscTut2";
		public const string LSR_DSC_TUT3 = "LsrDscTut3";
		public const string CBT_TUT3 = "CbtTut3";
		public const string FNL_TUT = "FnlTut";
		public const string LEVEL_1 = "Level_1";
		public const string LEVEL_2 = "Level_2";
		public const string LEVEL_3 = "Level_3";
		public const string GADGET_LEVEL_DASH_PAWS = "GadgetLevel_DashPaws";
		public const string LEVEL_4 = "Level_4";
		public const string GADGET_LEVEL_INVISIBLE_FUR = "GadgetLevel_InvisibleFur";
		public const string LEVEL_5 = "Level_5";
		public const string LEVEL_6 = "Level_6";
    public const string LEVEL_7 = "Level_7";
    public const string SP_1 = "Sp_1";
    public const string LEVEL_8 = "Level_8";
    public const string LEVEL_9 = "Level_9";
    public const string LEVEL_10 = "Level_10";
    public const string GADGET_LEVEL_BOUNCE_BALL = "GadgetLevel_BounceBall";
		public const string LEVEL_21 = "Level_21";
		public const string LEVEL_22 = "Level_22";
    public const string LEVEL_23 = "Level_23";
    public const string LEVEL_24 = "Level_24";
    public const string GADGET_LEVEL_YOYO_SHIELD = "GadgetLevel_YoyoShield";
    public const string SP_3 = "Sp_3";
    public const string LEVEL_25 = "Level_25";
    public const string LEVEL_26 = "Level_26";
    public const string LEVEL_27 = "Level_27";
    public const string SP_2 = "Sp_2";
    public const string LEVEL_28 = "Level_28";
    public const string LEVEL_29 = "Level_29";
    public const string LEVEL_30 = "Level_30";
    public const string SP_5 = "Sp_5";
		public const string GADGET_LEVEL_DASH_GEAR = "GadgetLevel_DashGear";
    public const string LEVEL_31 = "Level_31";
    public const string LEVEL_32 = "Level_32";
		public const string GADGET_LEVEL_FORCE_BARRIER = "GadgetLevel_ForceBarrier";
    public const string LEVEL_33 = "Level_33";
    public const string LEVEL_34 = "Level_34";
    public const string LEVEL_35 = "Level_35";
    public const string SP_4 = "Sp_4";
    public const string LEVEL_36 = "Level_36";
    public const string LEVEL_37 = "Level_37";

    /// <summary>
    /// Lists the same names as the constants above, in the same order. readonly fixes only the
    /// array reference, not its elements.
    /// </summary>
    public static readonly string[] AllScenes = new string[] { "Splash", "Title", "LevelSelection", "Store", "OpeningMovie", "NavTut1", "NavTut2", "CbtTut1", "GadgetLevel_DashBoots", "LsrDscTut1", "NavTut3", "CbtTut2", "GadgetLevel_IRIS", "LsrDscTut2", "LsrDscTut3", "CbtTut3", "FnlTut", "Level_1", "Level_2", "Level_3", "GadgetLevel_DashPaws", "Level_4", "GadgetLevel_InvisibleFur", "Level_5", "Level_6", "Level_7", "Sp_1", "Level_8", "Level_9", "Level_10", "GadgetLevel_BounceBall", "Level_21", "Level_22", "Level_23", "Level_24", "GadgetLevel_YoyoShield", "Sp_3", "Level_25", "Level_26", "Level_27", "Sp_2", "Level_28", "Level_29", "Level_30", "Sp_5", "GadgetLevel_DashGear", "Level_31", "Level_32", "GadgetLevel_ForceBarrier", "Level_33", "Level_34", "Level_35", "Sp_4", "Level_36", "Level_37" };

	}
}
