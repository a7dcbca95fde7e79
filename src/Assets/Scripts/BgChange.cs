using UnityEngine;

/// <summary>
/// Exposes the scene instance as BC, assigned in Awake.
/// </summary>
public class BgChange : MonoBehaviour {

    public static BgChange BC;

    void Awake()
    {
        BC = this;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ProcessBgChange()
    {
        
    }

}
