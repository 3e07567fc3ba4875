/// <summary>
/// Each implementer decides how deep the returned copy goes.
/// </summary>
public interface iCopyable
{
    iCopyable Copy();
}
