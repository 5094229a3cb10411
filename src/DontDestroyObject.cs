using UnityEngine;

/// <summary>
/// Keeps its object alive across scene loads.
/// </summary>
public class DontDestroyObject : MonoBehaviour 
{
    
	// Use this for initialization
	void Start () 
    {
	}

    void Awake()
    {
        DontDestroyOnLoad(gameObject);//절대 사라지지 않게 하기 위해서 Don't Destroy On Load 해
    }
}
