using UnityEngine;

/// <summary>
/// First play: the player's id and nickname are made before the first load (the server calls need
/// them), and the guide stays up until the first tier-2 weapon is made. "PFir" records that, and
/// a cloud restore writes it too, so the guide never comes back.
/// </summary>
public class PlayFirst : MonoBehaviour
{
    public GameObject _guide;

    private string _saveFileName = "Save.txt?tag=";

    private void Awake()
    {
        if (!ES2.Exists(_saveFileName + "UUID"))
        {
            string uuid = System.Guid.NewGuid().ToString();
            ES2.Save(uuid, _saveFileName + "UUID");
            ES2.Save("Player" + uuid.Substring(0, 4).ToUpper(), _saveFileName + "NickName");
        }
    }

    private void OnEnable()
    {
        SaveLoadData.LoadEventManager += Load;
    }

    private void OnDisable()
    {
        SaveLoadData.LoadEventManager -= Load;
    }

    private void Load(ES2Data es2data)
    {
        bool done = es2data.TagExists("PFir") && es2data.Load<bool>("PFir");
        _guide.SetActive(!done);
    }

    public void MakeWeaponFinish()
    {
        _guide.SetActive(false);
        ES2.Save(true, _saveFileName + "PFir");
    }
}
