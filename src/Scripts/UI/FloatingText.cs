using UnityEngine;

// Text that rises from where it was spawned and goes away.
public class FloatingText : MonoBehaviour
{
    public float riseSpeed = 1.0f;
    public float lifeTime = 1.0f;

    public void SetText(string text)
    {
        GetComponent<TextMesh>().text = text;
    }

    void Update()
    {
        transform.position += Vector3.up * riseSpeed * Time.deltaTime;
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
