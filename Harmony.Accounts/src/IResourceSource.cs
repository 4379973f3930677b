using Harmony.Desktop;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The standards catalogue as CatalogueSynchroniser keeps it: the cloud account and the encrypted
/// local copy.
/// </summary>
public interface IResourceSource
{
    bool GetSyncSucceeded();
    void SetSyncSucceeded(bool syncSucceeded);
    bool RegisterTrial(string orgName, string email, string phone);
    void SaveStandardsToCatalogue(List<ResourceItem> items);
    void RefreshFromCloud();
    List<ResourceItem> LoadLocalStandards();
    ObservableCollection<StandardInfoModel> Resources();
    void SaveStandard(StandardInfoModel item);
    void Remove(StandardInfoModel item);
}
