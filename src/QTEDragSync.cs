/*
 * Each time it is enabled, activates the drag QTE's start button, arrow and end objects, skipping
 * any that are unassigned. Init only sets bisInit. Awake, Start and OnEnable all call it, and the
 * flag makes later calls return at once.
 */
using UnityEngine;
using UnityEngine.Playables;

public class QTEDragSync : MonoBehaviour
{
    private bool bisInit = false;

    [SerializeField]
    private GameObject ArrowObj;

    [SerializeField]
    private GameObject QTEBtn_DragStart;

    [SerializeField]
    private GameObject QTE_DragEnd;

    [SerializeField]
    private GameObject QTE_Drag;


    void Awake()
    {
        Init();
    }

    void Start ()
    {
        Init();
    }

    private void Init()
    {
        if(bisInit)
        {
            return;
        }

        bisInit = true;
    }

    void OnEnable()
    {
        Init();

        ObjectNullCheckWithSetActive(QTEBtn_DragStart , true);
        ObjectNullCheckWithSetActive(ArrowObj , true);
        ObjectNullCheckWithSetActive(QTE_DragEnd , true);
    }

    private void ObjectNullCheckWithSetActive(GameObject obj , bool bActive)
    {
        if (obj != null)
        {
            obj.SetActive(bActive);
        }
    }


}
