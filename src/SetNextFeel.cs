using UnityEngine;

public class SetNextFeel : MonoBehaviour {
	public GameFeelManager.Feels feel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
			GameFeelManager.SetNextFeel(feel);
		}
    }
}
