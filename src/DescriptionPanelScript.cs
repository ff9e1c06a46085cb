/*
 * Shows a tooltip panel with a title and instruction text for the current weapon. Start shrinks it
 * on screens narrower than 940 pixels, binds the body text to child 0 and the title to child 1,
 * and fills them with the pistol text. ChangeWeapon can be called later to swap the text. Each
 * frame, the panel, both texts and the showing flag follow Game.current.ShowTooltips.
 */
using UnityEngine;

public class DescriptionPanelScript : MonoBehaviour {

        private UnityEngine.UI.Text panelText;
        private UnityEngine.UI.Text panelTitle;
        private bool showing;
        private UnityEngine.UI.Image panel;
        // Use this for initialization
    	void Start () 
        {
            if(Screen.width < 940)
                transform.localScale *= 0.75f;
            // Child order matters here: child 0 holds the body text and child 1 holds the title,
            // so swapping them in the hierarchy swaps what each one shows.
            panelText = transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
            panelTitle = transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
            ChangeWeapon(WpnType.pistol);
            panel = GetComponent<UnityEngine.UI.Image>();
    	}
    	
    	// Update is called once per frame
    	void Update () 
        {
            // This runs every frame, so any other change to the panel's visibility is overwritten
            // by the tooltip setting on the next frame.
            if(!Game.current.ShowTooltips)
                SetVisible(false);
            else if(Game.current.ShowTooltips)
                SetVisible(true);
    	}
        public void ChangeWeapon(WpnType gun)
        {
            // A weapon with no case below leaves both strings empty, which blanks the panel
            // instead of keeping the old text.
            string tTitle = string.Empty;
            string tText = string.Empty;
            switch(gun)
            {
                case WpnType.qMGun:
                    tTitle = "Minigun:";
                    tText = "Click and Hold to fire. Takes time to spin up before shooting." + System.Environment.NewLine + "WARNING: May Overheat.";
                    break;
                case WpnType.sniper:
                    tTitle = "Rifle:";
                    tText = "Hold Right Click to zoom in and move mouse towards screen edges to aim at distant targets. Penetrates everything. Huge Ammo Cost.";
                    break;
                case WpnType.pistol:
                    tTitle = "Pistol:";
                    tText = "Use the recoil to jump higher when airborne. No Ammo Cost.";
                    break;
                case WpnType.shotgun:
                    tTitle = "Shotgun:";
                    tText = "Massive damage at short range.";
                    break;
            }
            SetInstruction(tText);
            SetTitle(tTitle);
        }

        private void SetInstruction(string txt)
        {
            // The null check lets ChangeWeapon run without error if it is called before Start has
            // looked up the text components.
            if(panelText != null)
                panelText.text = txt;
        }
        private void SetTitle(string txt)
        {
            if(panelTitle != null)
                panelTitle.text = txt;
        }
        private void SetVisible(bool enable)
        {
            panel.enabled = enable;
            panelText.enabled = enable;
            panelTitle.enabled = enable;
            showing = enable;
        }
}
