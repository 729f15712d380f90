/*
 * FieldObjectManager pools FieldObject instances in an in-use list and a ready list, and keeps a
 * separate count of the in-use list. GetNewObject reactivates the first ready object, or clones
 * targetObject under Main's transform, and restarts its animation. CreateNewObject prefills the
 * ready list. Removal parks an object off screen, deactivates it and returns it to ready.
 * Iteration is backward, as in FieldLabelManager: InitSearch, then IsLeftNextObject and
 * GetNextFieldObject, with RemoveNowSearchingObject removing the current item during the walk.
 */
using UnityEngine;
using System.Collections;

public class FieldObjectManager : MonoBehaviour {

	public ArrayList listFieldObjects;
	private ArrayList listReadyFieldObjects;
    /// <summary>
    /// Mirrors listFieldObjects.Count and is rewritten after every add and remove. The loops and
    /// search bounds below use it instead of the list.
    /// </summary>
    public Xint _listFieldObjectsCount;
    public Xint _searchIndex = 0;

    public FieldObject targetObject;

    private FieldObject _tmpFieldObject;
    private FieldObject newObject_tmp;
    private FieldObject removedObject_tmp;
    private int i_tmp;
    private FieldObject readyObject_tmp;

    //----------------------------------------
    private void Awake()
    {
        listFieldObjects = new ArrayList();
        listReadyFieldObjects = new ArrayList();
        _listFieldObjectsCount = (Xint)0;
        InitSearch();
    }

    //----------------------------------------
    public int GetReadyObjectsNum()
    {
        return listReadyFieldObjects.Count;
    }

    //----------------------------------------
    public int GetUsingObjectsNum()
    {
        return _listFieldObjectsCount;
    }

    //----------------------------------------
    public FieldObject GetNewObject()
    {

        //useListに登録するオブジェクトを返す関数
        //readyListに入っているオブジェクトから１つ取り、useListに登録しておくります
        //readyListに１つも入っていない状態だと、新規でオブジェクトを作って返します

        //新規でオブジェクトを作る
        if (listReadyFieldObjects.Count == 0)
        {
            // A fresh clone runs Awake, which reads its collider bounds and then destroys the
            // colliders.
            _tmpFieldObject = (FieldObject)Instantiate(targetObject);
            _tmpFieldObject.transform.parent = Main.GetInstance().transform;
        }
        //readyから１つもらう
        else
        {
            _tmpFieldObject = (FieldObject)listReadyFieldObjects[0];
            // Pooled objects are inactive, so each one is reactivated before it is reused.
            _tmpFieldObject.gameObject.SetActiveRecursively(true);
            listReadyFieldObjects.RemoveAt(0);
        }

        //useListに登録して、返す
        listFieldObjects.Add(_tmpFieldObject);
        _listFieldObjectsCount =listFieldObjects.Count;

        // Restarts the sprite animation for each handout, new or reused.
        if (_tmpFieldObject.ani != null) _tmpFieldObject.ani.Play();

        return _tmpFieldObject;
    }

    public void CreateNewObject(int makeNum)
    {
        // Builds objects ahead of time so that later GetNewObject calls take them from the ready
        // list instead of cloning.
        for (int i = 0; i < makeNum; i++)
        {
            newObject_tmp = (FieldObject)Instantiate(targetObject);
            newObject_tmp.transform.parent = Main.GetInstance().transform;
            newObject_tmp.x = -1000;
            newObject_tmp.y = -1000;
            newObject_tmp.RenderPosition();
            newObject_tmp.gameObject.SetActiveRecursively(false);
            newObject_tmp.RemoveColiderBodies();
            listReadyFieldObjects.Add(newObject_tmp);
        }
    }

    //----------------------------------------
    public void RemoveUsingObject(int index_p) {

		//useListに入っているオブジェクトのposを削除して、readyListへ移動させる
		removedObject_tmp=(FieldObject)listFieldObjects[index_p];
		removedObject_tmp.x=-1000;
		removedObject_tmp.y=-1000;
		removedObject_tmp.RenderPosition();
		// Deactivated as well as moved off screen, so a parked object stops updating until
		// GetNewObject reactivates it.
		removedObject_tmp.gameObject.SetActiveRecursively(false);
		
		listReadyFieldObjects.Add( removedObject_tmp );
		listFieldObjects.RemoveAt( index_p );
        _listFieldObjectsCount = listFieldObjects.Count;
    }


    //----------------------------------------
    public void RemoveAllUsingObjectsFromMemory()
    {
        //画面上にあるオブジェクトをすべて削除して
        //get(0)の状態に戻す関数

        //画面から隠す
        for (i_tmp=(int)_listFieldObjectsCount-1; i_tmp >= 0; i_tmp--)
            RemoveUsingObject(i_tmp);
        
        //オブジェクトはメモリから開放する
        for (i_tmp = listReadyFieldObjects.Count-1; i_tmp >= 0; i_tmp--)
        {
            // Every in-use object has been moved to ready by now, so this destroys the whole pool.
            readyObject_tmp = (FieldObject)listReadyFieldObjects[i_tmp];
            Destroy(readyObject_tmp.gameObject);
            listReadyFieldObjects.RemoveAt(i_tmp);
            _listFieldObjectsCount = listFieldObjects.Count;
        }

        // Both lists are empty, so the cursor becomes 0.
        InitSearch();
    }

    //----------------------------------------
    public void RemoveUsingObject(FieldObject targetObject_p)
    {

        //オブジェクトを選択して、削除する
        FieldObject tmp_fo;
		// Compares by reference and removes only the first match. An object not in use is ignored.
		for (int i = 0; i < _listFieldObjectsCount; i++) 
		{
			tmp_fo=(FieldObject)listFieldObjects[i];
			if (tmp_fo == targetObject_p) 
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
        if (_searchIndex > -1 && _searchIndex < _listFieldObjectsCount) RemoveUsingObject((int)_searchIndex);

    }

    //----------------------------------------
    public void InitSearch()
    {
		//オブジェクトを一つ一つ取り出していく時に使う変数
        //InitSearch()で初期化
        //IsLeftNextObject()でオブジェクトが残っているか確認
        //GetNextFieldObject()でオブジェクトを返す

        _searchIndex = _listFieldObjectsCount;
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
    public FieldObject GetNextFieldObject()
    {
        // Decremented before the read, so starting from count n the calls return indices n - 1
        // down to 0.
        _searchIndex--;

        if ( _listFieldObjectsCount>_searchIndex && _searchIndex>-1 ){

            try
            {
                // If the lookup or the cast throws, it is reported through
                // Main.ActivationErrorCount and null is returned, so callers must check for null.
                return (FieldObject)listFieldObjects[_searchIndex];
            }
            catch
            {
                //透明の壁ののダミーがlistReadyFieldObjectsに存在している
                Main.GetInstance().ActivationErrorCount();//手動でアクティブにする
                return null;
            }
        }

        return null;
    }

    //----------------------------------------
    public int GetNowSearchIndex()
    {
        return _searchIndex;
    }

}
