/// <summary>
/// The completeness check a standard passes before it is published: source, display title,
/// target, infrastructure and status are all filled, as ResourceItem.IsStandardValid requires.
/// </summary>
public static class StandardValidator
{
    public static bool IsValid(StandardInfoModel item)
    {
        return !(string.IsNullOrEmpty(item.StandardSource) || string.IsNullOrEmpty(item.StandardDisplayTitle) || string.IsNullOrEmpty(item.StandardTarget) || string.IsNullOrEmpty(item.StandardInfrastructure) || string.IsNullOrEmpty(item.StandardStatus));
    }
}
