using UnityEngine;

// Icon atlases and sprite animations of runners (characters, rides and their decorations/wings) and pets.
// Animations are found by name: "{code}", "{code}_deco{level}", "{code}_wing", "{code}_wingdeco"; pets by pet code.
public class ResourceManager : MonoBehaviour
{
	private static ResourceManager instance;

	public UIAtlas[] characterAtlases;
	public UIAtlas[] vehicleAtlases;

	public tk2dSpriteAnimation[] runnerSprites;
	public tk2dSpriteAnimation[] petSprites;

	public static ResourceManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public tk2dSpriteAnimation GetRunnerSprite(string code_p)
	{
		return Find(runnerSprites, code_p);
	}

	public tk2dSpriteAnimation GetRunnerDecoSprite(string code_p, int level_p)
	{
		return Find(runnerSprites, code_p + "_deco" + level_p);
	}

	public tk2dSpriteAnimation GetRunnerWingSprite(string code_p)
	{
		return Find(runnerSprites, code_p + "_wing");
	}

	public tk2dSpriteAnimation GetRunnerWingDecoSprite(string code_p)
	{
		return Find(runnerSprites, code_p + "_wingdeco");
	}

	public tk2dSpriteAnimation GetPetSprite(PetData petData_p)
	{
		if (petData_p == null)
			return null;
		return Find(petSprites, petData_p.code);
	}

	// null when there is no animation of that name
	tk2dSpriteAnimation Find(tk2dSpriteAnimation[] list_p, string name_p)
	{
		if (list_p == null)
			return null;
		for (int i = 0; i < list_p.Length; i++)
		{
			if (list_p[i] != null && list_p[i].name == name_p)
				return list_p[i];
		}
		return null;
	}
}
