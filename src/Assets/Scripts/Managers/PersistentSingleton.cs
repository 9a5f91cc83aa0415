using UnityEngine;

// A manager kept across scene loads (LeaderBoardManager's pattern): the first one stays,
// the copy that a reloaded scene brings destroys itself.
public class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
