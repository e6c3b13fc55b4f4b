using UnityEngine;

public class Instruction : MonoBehaviour
{
    [SerializeField] private GameObject[] m_instructionObjects;
    [SerializeField] private float[] m_instructionTimes;
    private float m_nextInstructionTime;
    private bool m_nextInstruction = true;
    private int m_currentIntruction;
    // Start is called before the first frame update
    void Start()
    {
        // Both arrays must be as long; the shorter one limits how many instructions appear.
        if (m_nextInstruction && m_currentIntruction < m_instructionObjects.Length && m_currentIntruction < m_instructionTimes.Length)
        {
            m_nextInstructionTime = Time.time + m_instructionTimes[m_currentIntruction];
        }
        else
        {
            m_nextInstruction = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each instruction appears after its own delay, counted from the previous one. With no
        // entries, Start has already stopped them.
        if (Time.time > m_nextInstructionTime && m_nextInstruction)
        {
            m_instructionObjects[m_currentIntruction].SetActive(true);
            m_currentIntruction++;
            if (m_currentIntruction < m_instructionObjects.Length && m_currentIntruction < m_instructionTimes.Length)
            {
                m_nextInstructionTime = Time.time + m_instructionTimes[m_currentIntruction];
            }
            else
            {
                m_nextInstruction = false;
            }
        }
    }
}
