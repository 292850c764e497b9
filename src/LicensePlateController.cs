using UnityEngine;
using UnityEngine.UI;

public class LicensePlateController : MonoBehaviour
{
    //Shows the plate on the player's car: the text of the child tagged PLATE_NUMBER_OBJECT
    public void LoadVehiclePlayer(string plate)
    {
        Transform PLATE = FindPlate(transform);

        if (PLATE != null)
            PLATE.GetComponent<Text>().text = plate;
    }

    Transform FindPlate(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.CompareTag("PLATE_NUMBER_OBJECT"))
                return child;

            Transform found = FindPlate(child);
            if (found != null)
                return found;
        }
        return null;
    }
}
