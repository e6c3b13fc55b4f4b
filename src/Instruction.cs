using UnityEngine;

public class Instruction : MonoBehaviour
{
    [SerializeField] private GameObject[] m_instructionObjects;
    [SerializeField] private float[] m_instructionTimes;
    private float m_nextInstructionTime;
    private bool m_nextInstruction = true;
    private int m_currentInstruction;
    // Start is called before the first frame update
    void Start()
    {
        // Both arrays must be as long; the shorter one limits how many instructions appear.
        if (m_nextInstruction && m_currentInstruction < m_instructionObjects.Length && m_currentInstruction < m_instructionTimes.Length)
        {
            m_nextInstructionTime = Time.time + m_instructionTimes[m_currentInstruction];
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
            m_instructionObjects[m_currentInstruction].SetActive(true);
            m_currentInstruction++;
            if (m_currentInstruction < m_instructionObjects.Length && m_currentInstruction < m_instructionTimes.Length)
            {
                m_nextInstructionTime = Time.time + m_instructionTimes[m_currentInstruction];
            }
            else
            {
                m_nextInstruction = false;
            }
        }
    }
}
