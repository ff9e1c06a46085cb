/*
 * Manages the player's five guns. Start spawns one of each prefab and keeps three parallel lists
 * at matching indices: the weapon objects, their WeaponScript and their SpriteRenderer. It hides
 * them all before equipping PlayerScript.Gun. Equipping hides everything, then shows and enables
 * the gun whose index matches the WpnType and tells the HUD panel. Update switches guns from the
 * number keys and the scroll wheel while TakeInput is true, and PlayerScript drives sorting,
 * flipping and hiding through SortGuns, FlipGuns and its OnDuck and OnStand events.
 */
using System.Collections.Generic;
using UnityEngine;

// Player gun manager
public class PlayerWeapons : MonoBehaviour
{
    public GameObject PistolPrefab;
    public GameObject QMGunPrefab;
    public GameObject ShotgunPrefab;
    public GameObject SniperPrefab;
    public GameObject RocketPrefab;

    Transform player;
    PlayerScript playerScript;

    /// <summary>
    /// Filled by GetScripts in spawn order pistol, quin gun, shotgun, sniper, rockets; PlayerScript
    /// reads these slots by index.
    /// </summary>
    public List<WeaponScript> weaponScriptList = new List<WeaponScript>();
    public List<GameObject> weapons = new List<GameObject>();
    Transform[] weaponTransforms;
    PlayerFollowScript[] playerFollows;
    List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();


    bool takeInput = true;
    /// <summary>
    /// When false, Update ignores the number keys and the scroll wheel.
    /// </summary>
    public bool TakeInput
    {
        get { return takeInput; }
        set { takeInput = value; }
    }

    // Indicates the previous gun the player has selected
    WpnType prevGun;
    /// <summary>
    /// Recorded by Enable before each switch, except while rockets are current, so leaving the
    /// rockets does not overwrite it.
    /// </summary>
    public WpnType PrevGun
    {
        get { return prevGun; }
    }

    DescriptionPanelScript display;

    // Offset position when facing left
    Vector3 leftFacePos = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start()
    {
        player = transform;
        playerScript = GetComponent<PlayerScript>();
        // Expects an object named Levels UI with a child Canvas - HUD; if Find returns null, the
        // transform access throws.
        display = GameObject.Find("Levels UI").transform.FindChild("Canvas - HUD").GetComponentInChildren<DescriptionPanelScript>();

        GameObject pistol = Instantiate(
            PistolPrefab,
            player.position,
            transform.rotation
        );

        GameObject qMGun = Instantiate(
            QMGunPrefab,
            player.position,
            transform.rotation
        );

        GameObject shotgun = Instantiate(
            ShotgunPrefab,
            player.position,
            transform.rotation
        );

        GameObject sniper = Instantiate(
            SniperPrefab,
            player.position,
            transform.rotation
        );

        GameObject rocket = Instantiate(
            RocketPrefab,
            player.position,
            transform.rotation
        );

        // This order sets the index each weapon has in every parallel list and in PlayerScript.
        weapons.Add(pistol);
        weapons.Add(qMGun);
        weapons.Add(shotgun);
        weapons.Add(sniper);
        weapons.Add(rocket);

        SetToPlayer();
        GetScripts();
        GetRenderers();
        Disable();

        // Transforms and follow scripts are cached before Equip, because Enable moves the chosen
        // gun through weaponTransforms.
        weaponTransforms = new Transform[weapons.Count];
        playerFollows = new PlayerFollowScript[weapons.Count];

        for (int i = 0; i < weaponTransforms.Length; i++)
        {
            weaponTransforms[i] = weapons[i].transform;
            playerFollows[i] = weapons[i].GetComponent<PlayerFollowScript>();
        }

        Equip(playerScript.Gun);
        // Ducking hides every gun, and standing shows the current one again.
        playerScript.OnDuck += Disable;
        playerScript.OnStand += Enable;
    }

    // Per frame updates for weapons
    void Update()
    {
        // Can take input
        if (TakeInput && player != null && playerScript != null)
        {
            // Change weapons
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                Equip(WpnType.pistol);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Equip(WpnType.qMGun);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Equip(WpnType.shotgun);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Equip(WpnType.sniper);
            }

            // Cycle weapon with the scrollwheel
            int curWpn = (int)playerScript.Gun;
            
            // The wheel cycles only the first four guns and treats a WpnType's integer value as
            // its index. Scrolling up from index 3 or above (sniper or rockets) wraps to pistol,
            // and scrolling down from pistol wraps to index 3.
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                if (curWpn >= weapons.Count - 2)
                {
                    Equip(WpnType.pistol);
                }
                else
                {
                    Equip((WpnType)(++curWpn));
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (curWpn == 0)
                {
                    Equip((WpnType)(weapons.Count - 2));
                }
                else
                {
                    Equip((WpnType)(--curWpn));
                }
            }
        }
    }

    /// <summary>
    /// Used for OnStand: shows the gun already recorded in PlayerScript.Gun.
    /// </summary>
    private void Enable()
    {
        Enable(playerScript.Gun);
    }

    // Enable plrayer weapon based on a weapon enum
    void Enable(WpnType weapon)
    {
        // Maps the weapon type to its list index; any other value leaves -1, so no gun is shown
        // but Gun is still set.
        int ind = -1;

        if (weapon == WpnType.pistol)
        {
            ind = 0;
        }
        else if (weapon == WpnType.qMGun)
        {
            ind = 1;
        }
        else if (weapon == WpnType.shotgun)
        {
            ind = 2;
        }
        else if (weapon == WpnType.sniper)
        {
            ind = 3;
        }
        else if (weapon == WpnType.rockets)
        {
            ind = 4;
        }

        if (ind >= 0)
        {
            // Only the matching entry is turned on and the others are left as they are, which is
            // why Equip calls Disable first.
            for (int i = 0; i < weaponScriptList.Count; i++)
            {
                if (i == ind)
                {
                    weaponScriptList[i].enabled = true;
                    weaponScriptList[i].IsEnabled = true;
                }
            }

            for (int i = 0; i < spriteRendererList.Count; i++)
            {
                if (i == ind)
                {
                    spriteRendererList[i].enabled = true;
                }
            }

            for (int i = 0; i < weaponTransforms.Length; i++)
            {
                if (i == ind)
                {
                    // Snaps the shown gun to the player's position.
                    weaponTransforms[i].position = player.position;
                }
            }
        }

        if (playerScript.Gun != WpnType.rockets)
        {
            prevGun = playerScript.Gun;
        }

        playerScript.Gun = weapon;
    }

    // Equip player weapon
    public void Equip(WpnType weapon)
    {
        // Hide all five first, then show one.
        Disable();
        Enable(weapon);

        if (display != null)
        {
            display.ChangeWeapon(weapon);
        }
    }

    // Sort visible guns to appropriate sorting layer
    public void SortGuns(int sortOrder)
    {
        // Applies to every renderer, hidden ones included, so a gun equipped later already has the
        // right order.
        for (int i = 0; i < spriteRendererList.Count; i++)
        {
            spriteRendererList[i].sortingOrder = sortOrder;
        }
    }

    /// <summary>
    /// Points every gun's follow target at the offset for the new facing, then calls
    /// RotateImmediate on each weapon script.
    /// </summary>
    public void FlipGuns(bool faceLeft)
    {
        if (!faceLeft && weaponTransforms[0].position != Vector3.zero)
        {
            for (int i = 0; i < weaponTransforms.Length; i++)
            {
                playerFollows[i].Target = Vector3.zero;
            }
        }
        else if (faceLeft && weaponTransforms[0].position != leftFacePos)
        {
            for (int i = 0; i < weaponTransforms.Length; i++)
            {
                playerFollows[i].Target = leftFacePos;
            }
        }

        for (int i = 0; i < weaponScriptList.Count; i++)
        {
            weaponScriptList[i].RotateImmediate();
        }
    }

    // Set all weapons to disabled
    public void Disable()
    {
        // Disable weapon scripts
        foreach (WeaponScript script in weaponScriptList)
        {
            // Both the script's own flag and the component are turned off, which also stops that
            // script's Update.
            script.IsEnabled = false;
            script.enabled = false;
        }

        // Disable meshrenderers
        foreach (SpriteRenderer renderer in spriteRendererList)
        {
            renderer.enabled = false;
        }
    }

    void SetToPlayer()
    {
        foreach (GameObject gun in weapons)
        {
        }
    }

    void GetScripts()
    {
        foreach (GameObject gun in weapons)
        {
            // Adds one entry per weapon even when the component is missing, keeping index i
            // matched to weapons[i].
            weaponScriptList.Add(gun.GetComponent<WeaponScript>());
        }
    }

    void GetRenderers()
    {
        foreach (GameObject gun in weapons)
        {
            spriteRendererList.Add(gun.GetComponent<SpriteRenderer>());
        }
    }
}
