using UnityEngine;

public class MoveBallsLeft : MonoBehaviour
{

    private Rigidbody rb;
    private float backwardPull;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        // A fixed backward pull between 1 and 21 is drawn once for each ball.
        backwardPull = Random.Range(1f, 21);
    }

    // FixedUpdate runs once per physics step, so the push does not grow with frame rate.
    void FixedUpdate()
    {
        rb.AddForce(-10, 0, -backwardPull, ForceMode.Acceleration);
    }
}
