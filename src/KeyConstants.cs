/// <summary>
/// Static class for registered PlayerPrefs key
/// </summary>

public static class KeyConstants
{
    /// <summary>
    /// Each value below is a stored key string, so changing one makes data saved under the old
    /// string unreachable, and two equal values would share one slot.
    /// </summary>
    public const string FIRST_RUN_TIMESTAMP = "first_run_timestamp";
    public const string TUTORIAL_START_TIMESTAMP = "tutorial_start_timestamp";
    public const string FIRST_ROLL = "first_roll";
    public const string INTRO_VIEWED = "intro_viewed";
    /// <summary>
    /// This and CHARACTER_REMOTE end in an underscore, unlike the rest, so any text joined to them
    /// must not recreate another key.
    /// </summary>
    public const string MARKED_NEWS = "marked_news_";
    public const string CHARACTER_REMOTE = "character_remote_";
    public const string HAD_CHOSEN_CONTROL = "had_chosen_control";
    public const string CONTROL_SCHEME = "control_scheme";
    public const string GRAPHIC_SETTINGS = "graphic_settings";
    public const string PARALLAX_SETTINGS = "parallax_settings";
    public const string BGM_MUTE = "bgm_mute";
    public const string SFX_MUTE = "sfx_mute";
    public const string BGM_VOL = "bgm_vol";
    public const string SFX_VOL = "sfx_vol";
    public const string UNIQUE_LOGIN_TIMESTAMP = "unique_login_timestamp";

    /// <summary>
    /// Both session stamina keys share the session_ prefix yet are separate, fully spelled-out
    /// keys.
    /// </summary>
    public const string SESSION_STAMINA_USE = "session_stamina_use";
    public const string SESSION_STAMINA_TOTAL = "session_stamina_total";

    public const string DAILY_SPIN_COUNT = "daily_spin_count";
    public const string LATEST_SPIN_TIMESTAMP = "latest_spin_timestamp";

    /// <summary>
    /// FIRST_PURCHASE and PURCHASE_COUNT are distinct keys, so each holds its own stored value.
    /// </summary>
    public const string FIRST_PURCHASE = "first_purchase";
    public const string PURCHASE_COUNT = "purchase_count";
    public const string LAST_SESSION_END = "last_session_end";
}
