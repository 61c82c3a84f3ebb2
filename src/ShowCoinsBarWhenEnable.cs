/*
 * Whenever this object is enabled, it binds the shared coins bar to this object's camera-action
 * and back-to-main components and shows the bar. Each late update keeps the bar visible and at
 * this object's local position, and disabling hides the bar.
 */
using UnityEngine;

public class ShowCoinsBarWhenEnable : MonoBehaviour
{
    private Transform _transform;

    private UI3DCameraAction _normal;

    private BackToMainUI _special;


    void Awake()
    {
        _transform = transform;

        _normal = GetComponent<UI3DCameraAction>();

        _special = GetComponent<BackToMainUI>();
    }

    void OnEnable()
    {
        CoinsBarController.normal.Init(_normal);

        CoinsBarController.normal.enabled = _normal.enabled;

        CoinsBarController.special.Init(_special);

        CoinsBarController.special.enabled = _special.enabled;

        // Exceptions from Show and Hide are discarded.
        try { CoinsBarController.Show(); } catch { }
    }

    void OnDisable()
    {
        try { CoinsBarController.Hide(); } catch { }
    }

    void LateUpdate()
    {
        if(!CoinsBarController.IsActived)
        {
            CoinsBarController.Show();
        }

        CoinsBarController.CoinBarLocalPosition = _transform.localPosition;
    }
}
