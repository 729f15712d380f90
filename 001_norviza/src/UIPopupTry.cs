/*
 * Shows a trial popup for a character or vehicle and lets the player play one game with it. Open
 * parses a pipe-separated list of KEY:value pairs into the type, code and text fields. It then
 * previews the player's current setup with the offered item swapped in. OnClickTry reads those
 * same fields, so Open must run before a click.
 */
using UnityEngine;
using System;

public class UIPopupTry : UIPopupBase
{
    public CharacterPerview charPreview;

    private string type;
    private string code;
    private string text;

    public UILabel lblTitle;
    public UIButton btnTry;

    public bool isProductPopup = false;

    public void Open(string dataStr_p)
    {
        Debug.Log("Try Open\n" + dataStr_p);

        if (string.IsNullOrEmpty(dataStr_p))
        {
            return;
        }
        else
        {
            this.Open();
            this.gameObject.SetActiveRecursively(true);
            Debug.Log("Try Opened");

            // Removing the handler before adding it stops repeated openings from stacking
            // handlers, so one click runs OnClickTry once.
            UIEventListener.Get(btnTry.gameObject).onClick -= this.OnClickTry;
            UIEventListener.Get(btnTry.gameObject).onClick += this.OnClickTry;

            // Resetting these fields stops values from an earlier opening from lingering when a
            // key is absent from the new string.
            type = string.Empty;
            code = string.Empty;
            text = string.Empty;
            this.isProductPopup = false;

            string[] spt1 = dataStr_p.Split('|');
            for (int i = 0; i < spt1.Length; i++)
            {
                // Limiting the split to two parts cuts only at the first colon, so "TEXT:a:b"
                // gives the text "a:b".
                string[] spt2 = spt1[i].Split(new char[] { ':' }, 2);
                // Unknown keys are ignored, and a repeated key overwrites the earlier value.
                switch (spt2[0])
                {
                    case "TYPE":
                        type = spt2[1];
                        break;
                    case "CODE":
                        code = spt2[1];
                        break;
                    case "TEXT":
                        text = spt2[1];
                        break;
                    case "PRDPOPUP":
                        if (spt2[1] == "Y")
                            this.isProductPopup = true;
                        break;
                }
            }

            lormevex.GAME_DATA.tryCode = string.Empty;
            lblTitle.text = text;

            PlayerInfo pi = PlayerInfo.GetInstance();
            string charId = pi.type;
            int decoCharLevel = pi.GetDecoCharacterLevel();
            string vehicleId = pi.vehicle;
            int decoVehicleLevel = pi.GetDecoVehicleLevel();
            int evolLevel = pi.GetEvolutionVehicleLevel();

            // Only the offered part replaces the current setup. Trial items are previewed at
            // decoration level 3, and a vehicle's evolution level is 1 only when evolution is
            // enabled.
            if (type == "RIDE")
            {
                vehicleId = code;
                decoVehicleLevel = 3;
                if (lormevex.SystemData.isAbleEvolution)
                    evolLevel = 1;
                else
                    evolLevel = 0;
            }
            else if (type == "CHAR")
            {
                charId = code;
                decoCharLevel = 3;
            }
            this.charPreview.Init(charId, decoCharLevel, vehicleId, decoVehicleLevel, evolLevel, pi.petData, pi.petData2);

            this.charPreview.RefreshDisplay();
        }
    }

    private void OnClickTry(GameObject go)
    {
        PlayerInfo pi = PlayerInfo.GetInstance();
        pi.isTry = true;
        // For RIDE or CHAR, exactly one try code is set and the other is cleared. Any other type
        // leaves both empty, so nothing is switched.
        if (type == "RIDE")
            pi.tryVehicleCode = code;
        else
            pi.tryVehicleCode = string.Empty;
        if (type == "CHAR")
            pi.tryCharCode = code;
        else
            pi.tryCharCode = string.Empty;

        // The current character and vehicle go into savedType and savedVehicle before the trial
        // item replaces them.
        if (!string.IsNullOrEmpty(pi.tryCharCode))
        {
            pi.savedType = pi.type;
            pi.savedVehicle = pi.vehicle;
            pi.SelectCharacter(pi.tryCharCode);
        }
        if (!string.IsNullOrEmpty(pi.tryVehicleCode))
        {
            pi.savedType = pi.type;
            pi.savedVehicle = pi.vehicle;
            pi.SelectVehicle(pi.tryVehicleCode);
        }

        UIManager.GetInstance().UIAnimationGoToShop();
        SceneManager.GetInstance().GoGameWithLoading();
        this.Close();
    }
}
