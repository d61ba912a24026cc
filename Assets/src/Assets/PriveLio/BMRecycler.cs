using UnityEngine;

// Base of the widgets that BMPool hands out and takes back.
public class BMRecycler : MonoBehaviour
{
}
