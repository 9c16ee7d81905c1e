/*
 * Background music kinds; a theme's value is its index in SoundPlayer.m_BGM.
 */
public enum PlayingBGMType
{
    NOBGM,
    MAINTHEME,
    PLAYTHEME,
}
