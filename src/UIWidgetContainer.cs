using UnityEngine;

/// <summary>
/// Base class for all UI elements with specific functionality.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour { }
