// Stand-in for the ProjectWise client API (dmscli.dll): the aaApi_* members the program calls,
// working over a local folder named by the environment variable HARMONY_PW_DATASOURCES. Each
// first-level folder is a datasource, the folders below it are projects and the files in a project
// are its documents. A datasource folder holds users.txt, one "user:password" a line, against
// which a login is checked. The native dialogs cannot be shown here: they answer cancelled.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public static class PWWrapper
{
    public enum DataSourceType { Unknown }

    public enum DocumentProperty { Name, OriginalNumber }

    public enum FetchDocumentFlags { GiveOut }

    public const string DatasourcesVariable = "HARMONY_PW_DATASOURCES";
    const string UsersFile = "users.txt";
    const int DialogCancelled = 2;
    const int ErrorDatasource = 1, ErrorLogin = 2, ErrorProject = 3, ErrorDocument = 4;

    // Projects and documents get their ids in the order a session first meets them.
    static readonly List<string> items = new List<string>();
    static List<string> documents = new List<string>();
    static string datasourceFolder;
    static int lastErrorId;
    static string lastErrorMessage = string.Empty;
    static string lastErrorDetail = string.Empty;

    public static bool aaApi_Initialize(int flags)
    {
        return aaApi_Uninitialize();
    }

    public static bool aaApi_Uninitialize()
    {
        datasourceFolder = null;
        items.Clear();
        documents.Clear();
        return true;
    }

    /// <summary>Logs in when the datasource's users file holds the user with this password.</summary>
    public static bool aaApi_Login(DataSourceType type, string datasource, string user, string password, string schema, bool asAdmin)
    {
        string root = Environment.GetEnvironmentVariable(DatasourcesVariable);
        string folder = string.IsNullOrEmpty(root) || string.IsNullOrEmpty(datasource) ? null : Path.Combine(root, datasource);
        if (folder == null || !Directory.Exists(folder))
        {
            return Fail(ErrorDatasource, "Datasource not found.", "[" + datasource + "] is no folder of " + DatasourcesVariable + " [" + root + "].");
        }
        string users = Path.Combine(folder, UsersFile);
        bool known = !string.IsNullOrEmpty(user) && File.Exists(users) && File.ReadLines(users).Any(line =>
        {
            int colon = line.IndexOf(':');
            return colon > 0 && line.Substring(0, colon) == user && line.Substring(colon + 1) == password;
        });
        if (!known)
        {
            return Fail(ErrorLogin, "Login failed.", "Unknown user [" + user + "] or wrong password on [" + datasource + "].");
        }
        datasourceFolder = folder;
        return true;
    }

    /// <summary>The login dialog, where a datasource is picked: it needs a desktop and answers cancelled.</summary>
    public static int aaApi_LoginDlg(DataSourceType type, StringBuilder datasource, int datasourceLength, string user, string password, string schema)
    {
        return DialogCancelled;
    }

    /// <summary>The project picker: it needs a desktop and answers cancelled (no project id).</summary>
    public static int aaApi_SelectProjectDlg(IntPtr parentWindow, string title, int initialProjectId)
    {
        return -1;
    }

    /// <summary>The id of the project folder at a backslash-separated path in the datasource, or 0.</summary>
    public static int aaApi_GetProjectIdByNamePath(string namePath)
    {
        string[] names = (namePath ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        string folder = datasourceFolder == null || names.Length == 0 ? null : Path.Combine(new[] { datasourceFolder }.Concat(names).ToArray());
        if (folder == null || !Directory.Exists(folder))
        {
            Fail(ErrorProject, "Project not found.", "[" + namePath + "] is no project of the datasource.");
            return 0;
        }
        return IdOf(folder);
    }

    /// <summary>Writes the project's path in the datasource; a folder's description is its name.</summary>
    public static bool aaApi_GetProjectNamePath(int projectId, bool useDescription, char separator, StringBuilder buffer, int bufferLength)
    {
        string folder = PathOf(projectId);
        if (folder == null || !Directory.Exists(folder))
        {
            return Fail(ErrorProject, "Project not found.", "No project has the id " + projectId + ".");
        }
        string namePath = folder.Substring(datasourceFolder.Length + 1).Replace(Path.DirectorySeparatorChar, separator);
        buffer.Clear().Append(namePath.Substring(0, Math.Min(namePath.Length, Math.Max(0, bufferLength - 1))));
        return true;
    }

    /// <summary>Selects the documents of a project, in name order; returns their count, or -1.</summary>
    public static int aaApi_SelectDocumentsByProjectId(int projectId)
    {
        string folder = PathOf(projectId);
        documents.Clear();
        if (folder == null || !Directory.Exists(folder))
        {
            Fail(ErrorProject, "Project not found.", "No project has the id " + projectId + ".");
            return -1;
        }
        documents = Directory.GetFiles(folder).OrderBy(file => file, StringComparer.Ordinal).ToList();
        return documents.Count;
    }

    public static string aaApi_GetDocumentStringProperty(DocumentProperty property, int index)
    {
        return property == DocumentProperty.Name && index >= 0 && index < documents.Count ? Path.GetFileName(documents[index]) : null;
    }

    /// <summary>The stand-in keeps no versions, so every document is an original: OriginalNumber 0.</summary>
    public static int aaApi_GetDocumentNumericProperty(DocumentProperty property, int index)
    {
        return property == DocumentProperty.OriginalNumber && index >= 0 && index < documents.Count ? 0 : -1;
    }

    public static int aaApi_GetDocumentId(int index)
    {
        return index >= 0 && index < documents.Count ? IdOf(documents[index]) : -1;
    }

    /// <summary>Copies the project's document into the working folder and writes its local path; a copy that fails is reported, as every failure, by the result and the last error.</summary>
    public static bool aaApi_FetchDocumentFromServer(FetchDocumentFlags flags, int projectId, int documentId, string workingFolder, StringBuilder fileName, int fileNameLength)
    {
        string project = PathOf(projectId), document = PathOf(documentId);
        if (project == null || document == null || !File.Exists(document) || Path.GetDirectoryName(document) != project)
        {
            return Fail(ErrorDocument, "Document not found.", "Project " + projectId + " holds no document " + documentId + ".");
        }
        string local = Path.Combine(workingFolder, Path.GetFileName(document));
        try
        {
            File.Copy(document, local, true);
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return Fail(ErrorDocument, "Document could not be fetched.", e.Message);
        }
        fileName.Clear().Append(local.Substring(0, Math.Min(local.Length, Math.Max(0, fileNameLength - 1))));
        return true;
    }

    public static int aaApi_GetLastErrorId()
    {
        return lastErrorId;
    }

    public static string aaApi_GetLastErrorMessage()
    {
        return lastErrorMessage;
    }

    public static string aaApi_GetLastErrorDetail()
    {
        return lastErrorDetail;
    }

    static bool Fail(int id, string message, string detail)
    {
        lastErrorId = id;
        lastErrorMessage = message;
        lastErrorDetail = detail;
        return false;
    }

    static int IdOf(string path)
    {
        if (!items.Contains(path))
        {
            items.Add(path);
        }
        return items.IndexOf(path) + 1;
    }

    static string PathOf(int id)
    {
        return id > 0 && id <= items.Count ? items[id - 1] : null;
    }
}
