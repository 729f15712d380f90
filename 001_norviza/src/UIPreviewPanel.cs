/*
 * Shows a character preview: Open maps a positional list of option strings onto character,
 * vehicle, two pets, decoration levels and evolution level, sets the name and title sprite, and
 * passes everything to charPreview to redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPreviewPanel : MonoBehaviour
{

    public CharacterPerview charPreview;

    public UILabel lblName;

    public UIButton btnClose;

    public UISprite pnlTitle;

    public void Open(string name_p, List<string> options_p)
    {
        // Padding to seven empty strings lets shorter lists work: missing positions stay empty,
        // and entries past the seventh are ignored.
        List<string> opt = new List<string>()
		    {
			    string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
			};

        for (int i = 0; i < opt.Count && i < options_p.Count; i++)
        {
            opt[i] = options_p[i];
        }

        gameObject.SetActiveRecursively(true);
        UIEventListener.Get(btnClose.gameObject).onClick -= this.OnClickClose;
        UIEventListener.Get(btnClose.gameObject).onClick += this.OnClickClose;
        lblName.text = name_p;
        string charId = opt[0];
        string vehicleId = opt[1];
        string petId = opt[2];
        int decoCharLevel = Util.GetInt(opt[3]);
        int decoVehicleLevel = Util.GetInt(opt[4]);
        int evolLevel = Util.GetInt(opt[5]);
        string petId2 = opt[6];

        // Negative evolution levels become 0; only a level of exactly 1 gets the "_e" title
        // sprite.
        if (evolLevel < 0) evolLevel = 0;
        if (evolLevel == 1)
            pnlTitle.spriteName = "user_info_text_e";
        else
            pnlTitle.spriteName = "user_info_text";

        // Decoration levels are converted through PlayerInfo before Init, and both pet ids are
        // resolved to PetData there.
        int cdIdx = PlayerInfo.GetInstance().TransformDecoLevel(decoCharLevel);
        int vdIdx = PlayerInfo.GetInstance().TransformDecoLevel(decoVehicleLevel);
        PetData pet = PlayerInfo.GetInstance().GetPetData(petId);
        PetData pet2 = PlayerInfo.GetInstance().GetPetData(petId2);
        this.charPreview.Init(charId, cdIdx, vehicleId, vdIdx, evolLevel, pet, pet2);

        this.charPreview.RefreshDisplay();
    }

    public void OnClickClose(GameObject go)
    {
        Close();
    }
    void Close()
    {
        gameObject.SetActiveRecursively(false);
    }
}
