/*
 * Keeps a single persistent loading-icon object that starts hidden and spins its child transform
 * every frame while active.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour
{

    #region Singleton
    public static LoadingIcon Instance { get; private set; }

    #endregion

    [SerializeField]
    private Transform loadingIcon;

    [SerializeField]
    private float rotateAngleSpeed = 5;

    private void Awake()
    {
        // The first instance claims the singleton and survives scene loads, and any later copy
        // destroys its GameObject.
        if (Instance == null)
        {
            
            Instance = this;
            DontDestroyOnLoad(this);
            Hide();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        
    }

	private void Update()
	{
		if(loadingIcon)
			loadingIcon.Rotate(Vector3.back, rotateAngleSpeed);
	}

	public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
