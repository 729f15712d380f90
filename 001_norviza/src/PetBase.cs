/*
 * Shared base for pets that swaps the sprite animation by pet id and switches trail particle
 * systems on and off.
 */
using UnityEngine;

public class PetBase : FieldObject {
    public PetData nowPetData;
    public ParticleSystem[] particleTails;
    
    public void ChangeAnimation(string petId){
        tk2dSpriteAnimation targetAni;
        PlayerInfo playerInfo = PlayerInfo.GetInstance();
        PetData nowPetData = playerInfo.GetPetData(petId);
        targetAni = ResourceManager.GetInstance().GetPetSprite(nowPetData);
        // When no sprite is found, the current animation keeps playing.
        if (targetAni != null) {
            ani.anim = targetAni;
            ani.Play("run");
        }
    }

    public void StopAllParticleTails() {
        for (var i=0; i<this.particleTails.Length; i++){
            this.particleTails[i].Stop();
            this.particleTails[i].gameObject.SetActiveRecursively(false);
        }
    }

    public void PlayParticleTail(int index_p) {
        // Activates the object before Play, because StopAllParticleTails deactivates every tail;
        // index_p must be within particleTails.
        this.particleTails[index_p].gameObject.SetActiveRecursively(true);
        this.particleTails[index_p].Play();
    }
}
