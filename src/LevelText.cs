using UnityEngine;
using TMPro;
public class LevelText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI m_level;
    // Start is called before the first frame update
    void Start()
    {
        // Integer division: scene indexes 2 and 3 both show Level1, so two scenes make one
        // displayed level.
        m_level.text = "Level" + (GameController.instance.currentLevel / 2).ToString();

    }

}
