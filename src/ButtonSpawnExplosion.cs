/*
 * Makes a UI button spawn the assigned prefab at the world origin through the injected pool
 * manager on each click, and labels the button with the prefab's name.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[RequireComponent(typeof(Button))]
public class ButtonSpawnExplosion : MonoBehaviour
{

    [Inject] private DynamicPoolManager _dynamicPoolManager;

    private Button _button;
    public Text buttonText;
    public GameObject prefab;

    void Awake()
    {
        _button = GetComponent<Button>();
    }

    private void Start()
    {
        _button.onClick.AddListener(SpawnPrefab);

        if (buttonText != null && prefab != null)
        {
            buttonText.text = prefab.name;
        }
    }

    void OnDestroy()
    {
        _button.onClick.RemoveListener(SpawnPrefab);
    }

    void SpawnPrefab()
    {
        // With no prefab assigned, a click does nothing.
        if(prefab != null)
        _dynamicPoolManager.SpawnObject(prefab, Vector3.zero);
    }
}
