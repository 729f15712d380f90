/*
 * Sets up the vehicle's body, decoration, wing and wing-decoration sprites from a vehicle type, a
 * decoration level and an evolution level. Every part is first reset to opaque white. A sprite key
 * is built from the type and evolution level and used to load each animation. Whether the wing
 * object is shown depends on a wing animation existing for that key, while isWing and isWingDeco
 * are set by per-type rules. The decoration level then decides how many of the three decorations
 * stay visible.
 */
using UnityEngine;

public class Vehicle : FieldObject {
	public FieldObject[] decos = new FieldObject[3];
	public FieldObject wing;
	public FieldObject decowing;

	public bool isWing;
	public bool isWingDeco;

	/// <summary>
	/// Uses the current vehicle type and levels stored in PlayerInfo.
	/// </summary>
	public void Init() {
		PlayerInfo pInfo_l = PlayerInfo.GetInstance();
		Init(pInfo_l.vehicle, PlayerInfo.GetInstance().GetDecoVehicleLevel(), pInfo_l.GetEvolutionVehicleLevel());
	}
	
	public void Init(string type_p, int decoLevel_p, int evolutionLevel_p) {
		colorR = 1;
		colorG = 1;
		colorB = 1;
		colorA = 1;
		RenderColor();
		
		// Every decoration is activated here so its colour can be applied; the switch at the end
		// sets which ones actually stay visible.
		for (int i=0; i<decos.Length; i++) {
			decos[i].gameObject.SetActiveRecursively(true);
			
			decos[i].colorR = 1;
			decos[i].colorG = 1;
			decos[i].colorB = 1;
			decos[i].colorA = 1;
			decos[i].RenderColor();
		}
		
		PlayerInfo pInfo_l = PlayerInfo.GetInstance();
		
		string spriteKey_l = type_p;
		// For example, "RIDE1" at evolution 2 uses the key "RIDE1_2", and at evolution 0 just
		// "RIDE1".
		if (evolutionLevel_p>0) {
			spriteKey_l = spriteKey_l + "_" + evolutionLevel_p;
		}
		decos[0].ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite(spriteKey_l, 0);
		decos[1].ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite(spriteKey_l, 1);
		decos[2].ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite(spriteKey_l, 2);
		ani.anim = ResourceManager.GetInstance().GetRunnerSprite(spriteKey_l);
		
		//wings
		tk2dSpriteAnimation anim_l = ResourceManager.GetInstance().GetRunnerWingSprite(spriteKey_l);
		
		// Shown or hidden only by whether an animation exists for the key, separately from isWing.
		if ( anim_l == null ) {
			wing.gameObject.SetActiveRecursively(false);
		}
		else
		{
			wing.gameObject.SetActiveRecursively(true);
			wing.ani.anim = anim_l;
		}
		
		int decoLevel = decoLevel_p;
		
		switch (type_p) {
			// RIDE1 has wings at decoration level above 2 or at any evolution, RIDE3 always has
			// them, and RIDE4 has them only at decoration level above 2 with evolution 1.
			case "RIDE1":
				if (decoLevel > 2 && evolutionLevel_p==0) {
					isWing = true;
				} else if (evolutionLevel_p>0) {
					isWing = true;
				} else {
					isWing = false;
				}
				break;
			case "RIDE3":
				isWing = true;
				break;
			case "RIDE2":
				isWing = false;
				break;
			case "RIDE4":
				if (decoLevel > 2 && evolutionLevel_p == 1) {
					isWing = true;
				} else {
					isWing = false;
				}
				break;
			case "RIDE5":
				isWing = false;
				break;
			default:
				isWing = false;
				break;
		}
		
		if (isWing) {
			isWingDeco = false;
			
			// Wing decoration needs decoration 3 and evolution 1 on RIDE1, or decoration 2 or more
			// and evolution 1 on RIDE3.
			switch (type_p) {
				case "RIDE1":
					if (decoLevel == 3 && evolutionLevel_p == 1) {
						isWingDeco = true;
					}
					break;
				case "RIDE3":
					if (decoLevel >= 2 && evolutionLevel_p == 1) {
						isWingDeco = true;
					}
					break;
				case "RIDE2":
					break;
				case "RIDE4":
					break;
				case "RIDE5":
					break;
				default:
					break;
			}
			
			wing.colorR = 1;
			wing.colorG = 1;
			wing.colorB = 1;
			wing.colorA = 1;
			wing.RenderColor();
			
			// The wing decoration is visible only if isWingDeco is true and an animation exists
			// for the key.
			if (isWingDeco) {
				tk2dSpriteAnimation anim2_l = ResourceManager.GetInstance().GetRunnerWingDecoSprite(spriteKey_l);
				
				if ( anim2_l == null ) {
					decowing.gameObject.SetActiveRecursively(false);
				}
				else
				{
					decowing.gameObject.SetActiveRecursively(true);
					decowing.ani.anim = anim2_l;
				}
				
				decowing.colorR = 1;
				decowing.colorG = 1;
				decowing.colorB = 1;
				decowing.colorA = 1;
				decowing.RenderColor();
			} else {
				decowing.gameObject.SetActiveRecursively(false);
			}
		} else {
			isWingDeco = false;
			decowing.gameObject.SetActiveRecursively(false);
		}
		
		// Levels 1 to 3 show that many decorations, in order; level 2 shows decos 0 and 1. Any
		// other level, including 0, hides all three.
		switch (decoLevel) {
			case 1:
				decos[0].gameObject.SetActiveRecursively(true);
				decos[1].gameObject.SetActiveRecursively(false);				
				decos[2].gameObject.SetActiveRecursively(false);

				break;
			case 2:
				decos[0].gameObject.SetActiveRecursively(true);
				decos[1].gameObject.SetActiveRecursively(true);
				decos[2].gameObject.SetActiveRecursively(false);

				break;
			case 3:
				decos[0].gameObject.SetActiveRecursively(true);
				decos[1].gameObject.SetActiveRecursively(true);
				decos[2].gameObject.SetActiveRecursively(true);

				break;
			default:
				decos[0].gameObject.SetActiveRecursively(false);
				decos[1].gameObject.SetActiveRecursively(false);
				decos[2].gameObject.SetActiveRecursively(false);
				break;
		}
	
	}
}
