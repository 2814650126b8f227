using UnityEngine;

public class MoveBallsRight : MonoBehaviour
{
    Rigidbody rb;
    private float backwardPull;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        backwardPull = Random.Range(1f, 21);
    }

    // FixedUpdate runs once per physics step, so the push does not grow with frame rate.
    void FixedUpdate()
    {
        rb.AddForce(10, 0, -backwardPull, ForceMode.Acceleration);
    }
}
