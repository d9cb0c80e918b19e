/*
 * Public methods act on this object's hierarchy: Dethis removes the whole tree and Scsx spawns a
 * prefab beside it.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
    public void Dethis()
    {
        // Destroying the root removes every parent and sibling along with this object.
        Destroy(gameObject.transform.root.gameObject);
    }
    public void Scsx()
    {
        // The offset is in world x only, and the spawned copy gets no rotation and no parent.
        Vector3 ab = new Vector3(gameObject.transform.position.x + 2.8f, gameObject.transform.position.y,
      gameObject.transform.position.z);
        Instantiate(Resources.Load<GameObject>("Prefab/gunsj1"), ab, Quaternion.identity);
    }
}
