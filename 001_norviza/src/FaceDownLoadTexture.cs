/*
 * Shows a face picture from `url` on the attached UITexture, using PhotoPool as a texture cache.
 * Uncached pictures wait in one static list and are fetched one at a time through the static
 * `isStackDownload` flag. `Start` copies `sMat` and calls `addStack`, which either applies a
 * cached picture at once or queues the instance and calls `nextDown`. `nextDown` pops the front
 * entry and runs its `stackDownload`. When the `_doDownLoad` coroutine or `OnDestroy` ends a
 * download, it clears the flag and calls `nextDown` again, so the queue keeps moving.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UITexture))]
public class FaceDownLoadTexture : MonoBehaviour
{
	public Material sMat;
	public Material mMat;
	/// <summary>
	/// Shared by all instances: true while one `_doDownLoad` is running, and `nextDown` starts
	/// nothing while it is set.
	/// </summary>
	public static bool isStackDownload;
	public string url 		 = string.Empty;
	[HideInInspector] public float size;
	
	private Texture2D mTex;
	private bool _isDownLoad;
	private UITexture _ut;
	
    /// <summary>
    /// Queue of instances waiting to download; `nextDown` always takes index 0 first, so the order
    /// is first in, first out.
    /// </summary>
    public static System.Collections.Generic.List<FaceDownLoadTexture> downloadStack = null;
	
	public static void init()
	{
		if (downloadStack == null)
		{
			downloadStack = new System.Collections.Generic.List<FaceDownLoadTexture>();
		}
		downloadStack.Clear();
		isStackDownload = false;
	}
	
	private UITexture ut
	{
		get
		{
			if(_ut == null)
			{
				_ut = this.GetComponent<UITexture>();
			}
			return _ut;
		}
	}

	void Start () 
	{
		if (downloadStack == null)
		{
			downloadStack = new System.Collections.Generic.List<FaceDownLoadTexture>();
		}
		// Each instance gets its own copy of `sMat`, so setting `mainTexture` on it leaves other
		// users of `sMat` untouched.
		mMat = new Material(sMat);
		if (url != null && url != string.Empty)
		{
			addStack();
		}
	}	
	
	public void ready()
	{
		// Only a texture this instance downloaded itself (`mTex`) is destroyed; a texture from the
		// pool is left alone.
		if (ut.material != null && ut.material.mainTexture == mTex)
		{
			DestroyImmediate(ut.material.mainTexture);
		}
		ut.enabled = false;
		if (PhotoPool.instance.getTexture(url) != null)
		{
			if (mMat == null)
			{
				mMat = new Material(sMat);
			}
			mMat.mainTexture = PhotoPool.instance.getTexture(url);
			ut.material = mMat;
			// A `size` of 0 means no size was set, and the default 78 x 78 scale is used.
			if (size == 0)
			{
				transform.localScale = new Vector3(78, 78, 1);
			}
			else
			{
				transform.localScale = new Vector3(size, size, 1);
			}
			ut.enabled = true;
		}
	}
	
	public void addStack()
	{
		if (downloadStack == null)
		{
			downloadStack = new System.Collections.Generic.List<FaceDownLoadTexture>();
		}
		
		if(url == null || url == string.Empty)
		{
			nextDown();
		}
		
		if (PhotoPool.instance.getTexture(url) != null)
        {
			if (mMat == null)
			{
				mMat = new Material(sMat);
			}
            mMat.mainTexture = PhotoPool.instance.getTexture(url);
		    ut.material = mMat;
			if (size == 0)
			{
				transform.localScale = new Vector3(78, 78, 1);
			}
			else
			{
				transform.localScale = new Vector3(size, size, 1);
			}
			ut.enabled = true;

			nextDown();
			return;
		}
		else
		{
		    // Only non-empty URLs are queued; `nextDown` is still called to start the queue if no
		    // download is running.
		    if(url != string.Empty)
			downloadStack.Add(this);
			
			nextDown();
		}
	}
	public void nextDown()
	{
		if (downloadStack.Count > 0 && !isStackDownload)
		{
			FaceDownLoadTexture temp = downloadStack[0];
			downloadStack.Remove(temp);
			
			
			// Destroyed Unity objects compare equal to null, so entries destroyed while waiting
			// are skipped by recursing to the next one.
			if(temp == null || temp.url == string.Empty)
			{
				nextDown();
				return;
			}
			temp.stackDownload();
		}
	}
	public void stackDownload()
	{
		if (PhotoPool.instance.getTexture(url) != null)
		{
			if (mMat == null)
			{
				mMat = new Material(sMat);
			}
			mMat.mainTexture = PhotoPool.instance.getTexture(url);
			ut.material = mMat;
			if (size == 0)
			{
				transform.localScale = new Vector3(78, 78, 1);
			}
			else
			{
				transform.localScale = new Vector3(size, size, 1);
			}
			ut.enabled = true;

			nextDown();
		}
		else
		{
			StartCoroutine(_doDownLoad());		
		}
	}
	
	public IEnumerator _doDownLoad()
	{
		isStackDownload = _isDownLoad = true;
		WWW www = new WWW(url);
		yield return www;
		
		// If the request's URL no longer equals `url`, the result is dropped and the instance
		// queues itself again.
		if (www.url != url)
		{
			www.Dispose();
			isStackDownload = _isDownLoad = false;
			addStack();
		}
		else if((mTex = www.texture) != null && mTex.width > 30)
		{
			PhotoPool.instance.setTexture(url, www.texture);
			
			if(mTex != null && mTex.width > 100)
			{
				mMat.mainTexture = mTex; 
				if(www.isDone)
				{
					ut.material = mMat;
					
					if(size == 0)
					{
						transform.localScale = new Vector3(78, 78, 1);
					}
					else
					{
						transform.localScale = new Vector3(size, size, 1);
					}
				}
			}
			
			ut.enabled = true;
			
			www.Dispose();
			
			isStackDownload = _isDownLoad = false;
			nextDown();
		}
		else
		{
			DestroyImmediate(mTex);
			www.Dispose();
			
			isStackDownload = _isDownLoad = false;
			nextDown();
		}
	}
	
	void OnDestroy()
	{
		if (mMat != null)
		{
			DestroyImmediate(mMat);
		}
		if (mTex != null)
		{
			DestroyImmediate(mTex);
		}
		// If destroyed mid-download, the shared flag is cleared here and the queue advanced, so
		// the others don't stall.
		if (_isDownLoad)
		{
			isStackDownload = false;
			nextDown();
		}
	}		
}
