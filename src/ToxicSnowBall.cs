using UnityEngine;

public class ToxicSnowBall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

   
    /// <summary>
    /// Any contact pops the ball: the collider is disabled first so it cannot hit again, then the
    /// object is destroyed 0.2 s later, after the "Boom" animation has started.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<Animator>().SetTrigger("Boom");
        Destroy(gameObject,0.2f);
    }
}
