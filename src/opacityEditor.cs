/*
 * Blinks the sprite's alpha while PlayerController.fadeCheck is set after an enemy hit, then
 * restores white and clears the flag, which lets enemy hits cost lives again.
 */
using UnityEngine;

public class opacityEditor : MonoBehaviour
{
    public float speed;
    public SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        this.speed = 1;
    }

    void FixedUpdate()
    {
        if (PlayerController.fadeCheck == true)
        {
            // Speed climbs 0.1 per physics step from 1, so the blinking quickens for about 90
            // steps.
            if (this.speed <= 10)
            {
                sprite.color = new Color(1f, 1f, 1f, Mathf.PingPong(Time.time * speed, 1));
                this.speed += 0.1f;
            }
            else
            {
                this.speed = 1;
                sprite.color = Color.white;
                PlayerController.fadeCheck = false;
            }
        }
    }
}
