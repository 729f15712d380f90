/*
 * Shows a preview of a runner with its decoration, an optional vehicle with its wings and
 * decorations, and up to two pets. Init only stores the choices, and nothing is drawn until
 * RefreshDisplay runs. RefreshDisplay sets the sprites and then calls SetDisplayCharacterMotion to
 * start the run animation. If a sprite cannot be found, the code falls back to "CHAR1" or "RIDE1"
 * and resets the related levels in the stored fields, so later calls also use the fallback. Update
 * keeps the rider's position matched to the vehicle on every frame.
 */
using UnityEngine;

public class CharacterPerview : MonoBehaviour {
	public Player displayPlayer;
	public Vehicle displayVehicle;
	public PetLand displayPetLand;
	public PetSky displayPetSky;

	private string _charType;
	private int _decoLevel;
	private string _vehicle = string.Empty;
	private int _vehicleDecoLevel;
	private int _vehicleEvolutionLevel;
	private PetData _petData;
	private PetData _petData2;
	
	/// <summary>
	/// Only stores the values here; call RefreshDisplay afterwards to apply them.
	/// </summary>
	public void Init(string charType_p, int decoLv, string vehicle_p, int vehicleDecoLv_p, int evolutionLevel_p, PetData petData_p, PetData petData2_p){
		_charType = charType_p;
		_decoLevel = decoLv;
		_vehicle = vehicle_p;
		_vehicleDecoLevel = vehicleDecoLv_p;
		_vehicleEvolutionLevel = evolutionLevel_p;
		
		_petData = petData_p;
		_petData2 = petData2_p;
	}
	
	public void RefreshDisplay() {
		
		string displayType = _charType;
		displayPlayer.ani.anim = ResourceManager.GetInstance().GetRunnerSprite(displayType);
		// The deco sprite index is the level minus one, so level 1 uses index 0, and level 0 means
		// no decoration.
		if(_decoLevel > 0) {
			displayPlayer.deco0.gameObject.SetActiveRecursively(true);
			displayPlayer.deco0.ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite(displayType, _decoLevel-1);
		}
		else {
			displayPlayer.deco0.gameObject.SetActive(false);
		}
		
		// This fallback runs before SetDisplayCharacterMotion, which turns the deco back on
		// whenever _decoLevel is above 0, so _decoLevel is set to 0 here to keep it hidden.
		if (displayPlayer.ani.anim == null) {
			displayPlayer.ani.anim = ResourceManager.GetInstance().GetRunnerSprite("CHAR1");
			_decoLevel = 0;
			displayPlayer.deco0.gameObject.SetActiveRecursively(false);
		}
		
		SetDisplayCharacterMotion("run", 20);

		// There is a single sky slot and a single land slot, so if both pets are the same kind,
		// the second pet's animation replaces the first.
		displayPetLand.gameObject.SetActiveRecursively(false);
		displayPetSky.gameObject.SetActiveRecursively(false);
		if(_petData != null){
			if(_petData.isSky){
				displayPetSky.gameObject.SetActiveRecursively(true);
				displayPetSky.ChangeAnimation(_petData.code);
				displayPetSky.ani.Play("run");
			} else {
				displayPetLand.gameObject.SetActiveRecursively(true);
				displayPetLand.ChangeAnimation(_petData.code);
				displayPetLand.ani.Play("run");
			}

		}

		if(_petData2 != null){
			if(_petData2.isSky){
				displayPetSky.gameObject.SetActiveRecursively(true);
				displayPetSky.ChangeAnimation(_petData2.code);
				displayPetSky.ani.Play("run");
			} else {
				displayPetLand.gameObject.SetActiveRecursively(true);
				displayPetLand.ChangeAnimation(_petData2.code);
				displayPetLand.ani.Play("run");
			}
			
		}
	}

	public void SetDisplayCharacterMotion(string motion_p, int fps_p) {
		PlayerInfo p = PlayerInfo.GetInstance();
		
		// An empty _vehicle means the runner is on foot, and only then do the player clips get the
		// requested fps.
		if(_vehicle == string.Empty) {		
			displayPlayer.ani.Play(motion_p);
			displayPlayer.ani.CurrentClip.fps = fps_p;
			
			if(_decoLevel > 0) {
				displayPlayer.deco0.gameObject.SetActiveRecursively(true);
				displayPlayer.deco0.ani.Play(motion_p);
				try{
					displayPlayer.deco0.ani.CurrentClip.fps = fps_p;
				}catch{
					
				}
			}
			else {
				displayPlayer.deco0.gameObject.SetActiveRecursively(false);
			}
			displayVehicle.gameObject.SetActiveRecursively(false);
		}
		else {
			displayVehicle.gameObject.SetActiveRecursively(true);
			// A mounted runner plays "boarding" no matter what motion_p is, and only the vehicle
			// parts use motion_p and fps_p.
			displayPlayer.ani.Play("boarding");
			if(_decoLevel > 0) {
				displayPlayer.deco0.gameObject.SetActiveRecursively(true);
				displayPlayer.deco0.ani.Play("boarding");
			}
			else {
				displayPlayer.deco0.gameObject.SetActiveRecursively(false);
			}
			
			displayPlayer.SetVehiclePositions(_vehicle);
			
			displayVehicle.Init(_vehicle, _vehicleDecoLevel, _vehicleEvolutionLevel);
			
			// When the vehicle sprite is missing, the fields are overwritten with "RIDE1" at level
			// 0, so later calls keep using that vehicle.
			if(displayVehicle.ani.anim == null) {
				_vehicle = "RIDE1";
				_vehicleDecoLevel = 0;
				_vehicleEvolutionLevel = 0;
				displayVehicle.Init(_vehicle, _vehicleDecoLevel, _vehicleEvolutionLevel);
			}
			
			// wing
			if(displayVehicle.isWing) {
				displayVehicle.wing.gameObject.SetActiveRecursively(true);
				displayVehicle.wing.ani.Play(motion_p);
				if(displayVehicle.wing.ani.CurrentClip != null) {
					displayVehicle.wing.ani.CurrentClip.fps = fps_p;
				}
			}
			else {
				displayVehicle.wing.gameObject.SetActiveRecursively(false);
			}
			
			if(displayVehicle.isWingDeco) {
				displayVehicle.decowing.gameObject.SetActiveRecursively(true);
				displayVehicle.decowing.ani.Play(motion_p);
				if(displayVehicle.decowing.ani.CurrentClip != null) {
					displayVehicle.decowing.ani.CurrentClip.fps = fps_p;
				}
			}
			else {
				displayVehicle.decowing.gameObject.SetActiveRecursively(false);
			}
			
			
			
			// main
			displayVehicle.ani.Play(motion_p);
			displayVehicle.ani.CurrentClip.fps = fps_p;
			
			// Only the first three vehicle decos are animated, and only the ones that are
			// currently active.
			if(displayVehicle.decos[0].gameObject.active) {
				displayVehicle.decos[0].ani.Play(motion_p);
				displayVehicle.decos[0].ani.CurrentClip.fps = fps_p;
			}
			if(displayVehicle.decos[1].gameObject.active) {
				displayVehicle.decos[1].ani.Play(motion_p);
				displayVehicle.decos[1].ani.CurrentClip.fps = fps_p;
			}
			if(displayVehicle.decos[2].gameObject.active) {
				displayVehicle.decos[2].ani.Play(motion_p);
				displayVehicle.decos[2].ani.CurrentClip.fps = fps_p;
			}
			
		}
		
	}

	void Update () {
		// Runs only while a vehicle is set, keeping the rider placed on it.
		if(_vehicle != string.Empty) {
			displayPlayer.UpdateVehicleMarginPos();
		}	
	}
	
}
