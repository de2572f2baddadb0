/*
 * Watches a player reference and, on the first frame it reads as null, which includes after the
 * player object is destroyed, runs a one-time cleanup. Depending on its settings, it strips named
 * components from this object and its children and destroys this object after a delay.
 */
using UnityEngine;

public class OnPlayersDeath : MonoBehaviour {

    [System.Serializable]
    public class DestroySelf
    {
        public bool destroy;
        public float delay;             
    }
    [System.Serializable]
    public class DestroyComponentsInChilds
    {
        public bool destroy;
        public string[] component;       
    }

    public Transform player;
    private bool doOnce;

    public DestroySelf destroySelf;
    public DestroyComponentsInChilds destroyComponents;    
		
    void Awake () 
    {
	
	}
	
	void Update () 
    {
        if(player == null)
        { 
            if(!doOnce)
            { 
                if (destroyComponents.destroy)
                {
                    DoDeleteScripts();
                }
                if (destroySelf.destroy)
                {
                    Destroy(gameObject, destroySelf.delay);
                }

                Debug.Log("death?");
                doOnce = true;
            }  
        }     
        else
        { 
        }
	}
    public void DoDeleteScripts()
    {
        if (destroyComponents.destroy)
        {           
            // For each listed type name, every Transform returned by GetComponentsInChildren,
            // including this object's own, is checked. A matching component is destroyed, and a
            // name with no match is skipped.
            for (int i = 0; i < destroyComponents.component.Length; i++)
            {
                Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in allChildren)
                {
                    string str = destroyComponents.component[i];
                    Component temp = child.GetComponent(str);                
                    if (temp)
                    {
                        Destroy(temp);
                    }       
                }
            }     
        }
    }
    public void DoGameOver()
    {

    }
}
