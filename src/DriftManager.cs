using UnityEngine;

public class DriftManager : MonoBehaviour
{
    public float driftScore;
}
