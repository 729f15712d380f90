using UnityEngine;

// A picture from a URL (friend face, notice, advertisement) on this object's UITexture,
// downloaded one at a time through FaceDownLoadTexture's download stack and kept in PhotoPool.
public class PhotoDownLoader : FaceDownLoadTexture
{
	// Drops the downloads still waiting (new session).
	public static void downloadInit()
	{
		FaceDownLoadTexture.init();
	}

	public new void init()
	{
		init(string.Empty);
	}

	// Shows the picture at once if it is already downloaded, else hides the texture until down().
	public void init(string url_p)
	{
		url = url_p == null ? string.Empty : url_p;
		ready();
	}

	public void down(string url_p)
	{
		url = url_p == null ? string.Empty : url_p;
		addStack();
	}

	public void down(string url_p, float size_p)
	{
		size = size_p;
		down(url_p);
	}

	// Size of the picture shown; 0 before it is downloaded.
	public int GetWidth()
	{
		if (mMat == null || mMat.mainTexture == null)
			return 0;
		return mMat.mainTexture.width;
	}

	public int GetHeight()
	{
		if (mMat == null || mMat.mainTexture == null)
			return 0;
		return mMat.mainTexture.height;
	}
}
