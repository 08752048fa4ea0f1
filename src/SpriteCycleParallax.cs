/*
 * Drives the SpriteCycle's scroll from the target's x times factor.x and sets this object's local
 * y to the target's y times factor.y. If no target is set, it uses the main camera.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour {

    public Transform target;
    public Vector2 factor;

    private SpriteCycle spriteCycle;

    void Awake()
    {
        spriteCycle = GetComponent<SpriteCycle>();
    }

    void Start()
    {
        if (!target && Camera.main)
        {
            target = Camera.main.transform;
        }
    }

    void Update()
    {
        if (target && spriteCycle)
        {
            // For example, with factor.x 0.5 and the target at x=10, the strip scrolls by 5.
            spriteCycle.position = target.position.x * factor.x;
            var pos = transform.localPosition;
            pos.y = target.position.y * factor.y;
            transform.localPosition = pos;
        }
    }
}
