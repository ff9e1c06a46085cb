/// <summary>
/// Declares the game's shared enums: affiliations, option sliders, pickup kinds and weapon types.
/// </summary>
public enum Affiliation
{
    Enemy,
    Player,
    Neutral
}

public enum OptionSlider
{
    sfxVol,
    musicVol
}

public enum PickupType
{
    hp,
    ammo
}

public enum WpnType
{
    pistol,
    qMGun,
    shotgun,
    sniper,
    rockets
}
