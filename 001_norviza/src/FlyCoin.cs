/*
 * Holds the wing animations and body sprite for a flying coin.
 */
using UnityEngine;

public class FlyCoin : MonoBehaviour {
    public Animation[] wingAnimations;
    public tk2dAnimatedSprite bodySprite;
}
