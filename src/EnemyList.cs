using System.Collections.Generic;
using UnityEngine;

public class EnemyList : MonoBehaviour
{
    public static EnemyList enemyList;

    /// <summary>
    /// Holds the active enemy objects; this class never adds or removes entries itself.
    /// </summary>
    public List<GameObject> enemies;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
