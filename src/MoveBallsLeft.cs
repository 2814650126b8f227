using UnityEngine;

public class MoveBallsLeft : MonoBehaviour
{

    private Rigidbody rb;
    private float r2;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        // A fixed backward pull between 1 and 21 is drawn once for each ball.
        r2 = Random.Range(1f, 21);
    }

    // Update is called once per frame
    void Update()
    {
        // This is added every frame rather than every physics step, so the push grows with frame
        // rate.
        rb.AddForce(-10, 0, -r2, ForceMode.Acceleration);
    }
}
