/*
 * Shows one icon per shoe: with totalShoes 3, icons 0 to 2 are active and the rest hidden; counts
 * above the array length show all icons.
 */
using UnityEngine;

public class UIShoePanel : MonoBehaviour
{

    public UILabel lblLeftShoes;

    public GameObject[] shoeIcon = new GameObject[5];

    public void RefreshShoes()
    {
        int totalShoes = PlayerInfo.GetInstance().totalShoes;

        for (int i = 0; i < this.shoeIcon.Length; i++)
        {
            if (i < totalShoes)
                this.shoeIcon[i].SetActiveRecursively(true);
            else
                this.shoeIcon[i].SetActiveRecursively(false);
        }
    }
}
