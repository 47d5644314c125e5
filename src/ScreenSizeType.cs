/// <summary>The screen shapes that pick a layout (HonorRollSizeCtrl).</summary>
public enum ScreenSizeType
{
    Size_4_3,
    Size_16_9,
    Size_Other,
}
