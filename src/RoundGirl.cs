using UnityEngine;

/// <summary>
/// The ring girl of the scene; GameManager only holds a reference to it.
/// </summary>
public class RoundGirl : MonoBehaviour
{
}
