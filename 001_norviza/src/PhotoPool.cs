/*
 * Keeps textures in one shared dictionary by URL for the session. A null or unknown URL gives
 * null, and setting a URL again replaces its texture.
 */
using UnityEngine;
using System.Collections.Generic;

// Downloaded pictures by URL, kept in memory for the session.
public class PhotoPool
{
	public static PhotoPool instance = new PhotoPool();

	private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

	public Texture2D getTexture(string url_p)
	{
		Texture2D texture;
		if (url_p == null || !_textures.TryGetValue(url_p, out texture))
			return null;
		return texture;
	}

	public void setTexture(string url_p, Texture2D texture_p)
	{
		_textures[url_p] = texture_p;
	}
}
