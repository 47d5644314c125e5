using UnityEngine;

/// <summary>
/// G06 bonus: the wheel's spin button. It follows the wheel angle (SetAngle), maps an angle to one
/// of Part slots (RotateIndex) and, when pressed, tells MoGameCore to spin.
/// </summary>
public class MoTrigger : MonoBehaviour
{
    public int Part = 12;
    public float Angle;

    public void SetAngle(float a)
    {
        Angle = a;
    }

    /// <summary>The slot under the pointer for a wheel turned to angle a (slot 0 at 0 and 360).</summary>
    public int RotateIndex(float a)
    {
        int i = (int)((360 - a) / (360 / Part));
        return i <= 0 || i > Part ? 0 : Part - i;
    }

    public void EnableTouch(bool b)
    {
        GetComponent<Collider>().enabled = b;
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
            return;
        EnableTouch(false);
        AudioManager.Instance.PlaySound(1);
        MoGameCore.Instance.OnTouchItem(0);
    }
}
