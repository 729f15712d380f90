/*
 * FieldLabelManager keeps a pool of FieldLabel instances split into an in-use list and a ready
 * list. GetNewObject takes the first ready label, or clones targetLabel under Main's transform
 * when none is ready. Removal parks a label off screen and moves it to ready. Iteration runs
 * backward: InitSearch sets the cursor to the count, IsLeftNextObject checks for more, and
 * GetNextFieldLabel decrements the cursor before reading. Removing the current label during a walk
 * only shifts labels that were already visited.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldLabelManager : MonoBehaviour
{

    public List<FieldLabel> listFieldLabels;
    private List<FieldLabel> listReadyFieldLabels;

    /// <summary>
    /// The cursor sits one past the next label to return. It equals the list count right after
    /// InitSearch.
    /// </summary>
    private int _searchIndex;

    public FieldLabel targetLabel;

    private FieldLabel newLabel_tmp;
    private FieldLabel removedLabel_tmp;
    private FieldLabel readyLabel_tmp;
    private int i_tmp;
    private FieldLabel usingLabel_tmp;

    //----------------------------------------
    public FieldLabelManager()
    {

    }

    //----------------------------------------
    private void Awake()
    {
        listFieldLabels = new List<FieldLabel>();
        listReadyFieldLabels = new List<FieldLabel>();
        InitSearch();
    }

    //----------------------------------------
    public FieldLabel GetNewObject()
    {

        //useListに登録するオブジェクトを返す関数
        //readyListに入っているオブジェクトから１つ取り、useListに登録しておくります
        //readyListに１つも入っていない状態だと、新規でオブジェクトを作って返します


        //新規でオブジェクトを作る
        if (listReadyFieldLabels.Count == 0)
        {
            // A fresh clone runs its own Awake, which resets its scale and color to defaults.
            newLabel_tmp = (FieldLabel)Instantiate(targetLabel);
            newLabel_tmp.transform.parent = Main.GetInstance().transform;
        }
        //readyから１つもらう
        else
        {
            newLabel_tmp = listReadyFieldLabels[0];
            listReadyFieldLabels.RemoveAt(0);
        }


        //useListに登録して、返す
        listFieldLabels.Add(newLabel_tmp);

        return newLabel_tmp;
    }

    //----------------------------------------
    public void RemoveUsingObject(int index_p)
    {
        //useListに入っているオブジェクトのposを削除して、readyListへ移動させる
        removedLabel_tmp = listFieldLabels[index_p];
        // The label is only moved off screen and stays active. Its z is kept.
        removedLabel_tmp.x = -1000;
        removedLabel_tmp.y = -1000;
        removedLabel_tmp.transform.localPosition = new Vector3(-1000, -1000,
             removedLabel_tmp.transform.localPosition.z);

        listReadyFieldLabels.Add(listFieldLabels[index_p]);
        // Labels after index_p shift down by one.
        listFieldLabels.RemoveAt(index_p);
    }

    //----------------------------------------
    public void RemoveAllUsingObjectsFromMemory()
    {
        //画面上にあるオブジェクトをすべて削除して
        //get(0)の状態に戻す関数

        //画面から隠す
        for (i_tmp = listFieldLabels.Count - 1; i_tmp >= 0; i_tmp--)
            RemoveUsingObject(i_tmp);

        //オブジェクトはメモリから開放する
        for (i_tmp = listReadyFieldLabels.Count - 1; i_tmp >= 0; i_tmp--)
        {
            // By now every in-use label has been moved to ready, so this destroys the whole pool.
            // The next GetNewObject clones again.
            readyLabel_tmp = listReadyFieldLabels[i_tmp];
            Destroy(readyLabel_tmp.gameObject);
            listReadyFieldLabels.RemoveAt(i_tmp);
        }

        // Both lists are empty here, so the cursor becomes 0.
        InitSearch();
    }

    //----------------------------------------
    public void RemoveUsingObject(FieldLabel targetLabel_p)
    {

        //オブジェクトを選択して、削除する
        for (int i = 0; i < listFieldLabels.Count; i++)
        {
            usingLabel_tmp = listFieldLabels[i];
            // Labels are compared by reference. Only the first match is removed, and a label not
            // in use is ignored.
            if (usingLabel_tmp == targetLabel_p)
            {
                RemoveUsingObject(i);
                break;
            }
        }

    }

    //----------------------------------------
    public void RemoveNowSearchingObject()
    {
        //サーチ中のオブジェクトを　readyForObjectsへ移動させます
        if (_searchIndex > -1 && _searchIndex < listFieldLabels.Count) RemoveUsingObject(_searchIndex);

    }

    //----------------------------------------
    public void InitSearch()
    {
        //オブジェクトを一つ一つ取り出していく時に使う変数
        //InitSearch()で初期化
        //IsLeftNextObject()でオブジェクトが残っているか確認
        //GetNextFieldLabel()でオブジェクトを返す

        _searchIndex = listFieldLabels.Count;
    }

    //----------------------------------------
    public bool IsLeftNextObject()
    {
        if (_searchIndex > 0)
        {
            return true;
        }
        return false;
    }

    //----------------------------------------
    public FieldLabel GetNextFieldLabel()
    {
        // The cursor is decremented before the read. With three labels, InitSearch sets it to 3
        // and successive calls return indices 2, 1 and 0.
        _searchIndex--;

        // Returns null when the cursor has run below zero or the list has shrunk below it.
        if (listFieldLabels.Count > _searchIndex && _searchIndex > -1)
        {
            return listFieldLabels[_searchIndex];
        }
        else
        {
            return null;
        }
    }

    //----------------------------------------
    public int GetNowSearchIndex()
    {
        return _searchIndex;
    }

}
