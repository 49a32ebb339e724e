/*
 * Holds played cards as children of its own transform and destroys them all each time it is
 * enabled. Instance finds the scene's controller on first use and caches it.
 */
using UnityEngine;

public class TableController : MonoBehaviour
{
    #region Singleton variables
    
    private static TableController instance;
    public static TableController Instance
    {
        get
        {
            if (instance != null)
                return instance;
            else
            {
                // If none is found the result is null, and the search repeats on the next access.
                instance = GameObject.FindObjectOfType<TableController>();
                return instance;
            }
        }
    }

    #endregion    

    [Tooltip("Auto played card's reveal position ")]
    public GameObject CardRevealPosition;
    public Vector3 AutoCardRevealPosition
    {
        get
        {
            return CardRevealPosition.transform.position;
        }
    }

    public GameObject CardDropTransform; 

    public void AddCard(CardController cc)
    {
        // Assigning parent this way keeps the card's world position.
        cc.gameObject.transform.parent = gameObject.transform;        
    }

    public void Flush()
    {
        foreach(Transform cardChild in transform)
        {
            Destroy(cardChild.gameObject);
        }     
    }

    private void OnEnable()
    {
        Flush();
    }
}
