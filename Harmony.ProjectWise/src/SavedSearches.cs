/*
 * Looks up the numeric id of a saved query by its name, returning 0 when none matches. The input
 * is split into a folder path and a query name. With a folder, the folder is resolved to a project
 * id and that project's queries are listed, either for the current user or with user 0. Without a
 * folder, it lists either the current user's queries under project 0 or the result of the
 * select-all call. Both branches scan the buffer the same way and free it afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

public class SavedSearches
{
    /// <summary>
    /// Native query listing taking a query id, a user id and a project id; this class always passes
    /// 0 as the first argument.
    /// </summary>
    [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr aaApi_SQueryDataBufferSelectSubItems2(int lParQueryId, int lUserId, int lProjectId);

    public SavedSearches()
    {

    }

    public static int GetSearchId(string sSearchName, bool bIsPersonal)
    {
        IntPtr pLibraryDataBuffer = IntPtr.Zero;
        int i, j, lProjectId;
        int lSearchId = 0;
        // "Team\Designs\MyQuery" splits into dirPath "Team\Designs" and searchName "MyQuery"; a
        // bare "MyQuery" gives an empty dirPath and takes the branch without a project.
        String dirPath = Path.GetDirectoryName(sSearchName);
        String searchName = Path.GetFileName(sSearchName);

        if (!string.IsNullOrEmpty(dirPath))
        {
            lProjectId = -1;
            lProjectId = PWWrapper.aaApi_GetProjectIdByNamePath(dirPath);
            // A project id of 0 or below skips the query entirely, so the method returns 0.
            if (lProjectId > 0)
            {
                if (bIsPersonal)
                {
                    pLibraryDataBuffer = SavedSearches.aaApi_SQueryDataBufferSelectSubItems2(0, (int)PWWrapper.aaApi_GetCurrentUserId(), lProjectId);
                }
                else
                {
                    pLibraryDataBuffer = SavedSearches.aaApi_SQueryDataBufferSelectSubItems2(0, 0, lProjectId);
                }

                int iCnt = PWWrapper.aaApi_DmsDataBufferGetCount(pLibraryDataBuffer);
                for (i = 0; i < iCnt; i++)
                {
                    // Column 6 holds the name compared here and column 1 the id returned on a
                    // match.
                    String qname = PWWrapper.aaApi_DmsDataBufferGetStringProperty(pLibraryDataBuffer, 6, i);
                    int id = PWWrapper.aaApi_DmsDataBufferGetNumericProperty(pLibraryDataBuffer, 1, i);
                    // Lower-casing both sides makes the comparison case-insensitive, and the break
                    // keeps the first match.
                    if (qname.ToLower() == searchName.ToLower())
                    {
                        lSearchId = id;
                        break;
                    }
                }
                // Runs after the loop whether or not it broke early, so the buffer is released on
                // both outcomes.
                PWWrapper.aaApi_DmsDataBufferFree(pLibraryDataBuffer);
            }
        }
        else
        {
            if (bIsPersonal)
            {
                pLibraryDataBuffer = SavedSearches.aaApi_SQueryDataBufferSelectSubItems2(0, (int)PWWrapper.aaApi_GetCurrentUserId(), 0);
            }
            else
            {
                pLibraryDataBuffer = PWWrapper.aaApi_SQueryDataBufferSelectAll();
            }
            int iCount = PWWrapper.aaApi_DmsDataBufferGetCount(pLibraryDataBuffer);
            for (j = 0; j < iCount; j++)
            {
                String qname = PWWrapper.aaApi_DmsDataBufferGetStringProperty(pLibraryDataBuffer, 6, j);
                int id = PWWrapper.aaApi_DmsDataBufferGetNumericProperty(pLibraryDataBuffer, 1, j);
                if (qname.ToLower() == searchName.ToLower())
                {
                    lSearchId = id;
                    break;
                }
            }
            PWWrapper.aaApi_DmsDataBufferFree(pLibraryDataBuffer);
        }
        return lSearchId;
    }
}
