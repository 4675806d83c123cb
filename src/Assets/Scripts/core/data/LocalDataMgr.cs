/*
 * Keeps the client's local data under one directory. The server record (center address and
 * download URL) is fetched over HTTP from a fixed address, parsed from a line-based text, cached
 * in memory and mirrored to gameData.xml. Two lists of unfinished purchase orders are kept in
 * their own XML files. GetInstance creates the single instance on first call, which fixes the
 * directory and file paths and initialises the shared cipher before any order is encrypted or
 * decrypted. Each order method locks the instance and works read-modify-write: it loads the whole
 * list from disk, changes it, then overwrites the file.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using MileZa.Net;
using UnityEngine;
using System.Security.Cryptography;


public class LocalDataMgr
{
    /// <summary>
    /// Appended to "DownloadUrl-" by parseDataRoot to pick the line whose address replaces the
    /// default download address.
    /// </summary>
    public static readonly string CLIENT_SRC_TYPE = "a03";  // 下载包标识，可支持按渠道下载包。

    private static readonly string fileName = "gameData.xml";
    private static readonly string orderFileName = "orderData.xml";
    private static readonly string iosOrderFileName = "iosOrderData.xml";

    // 如果主控服务器地址不能访问，就连某个默认地址尝试连接。
    private static readonly string defaultIp = "127.0.0.1";
    /// <summary>
    /// Together with defaultIp, these go into a fresh DataRoot that GetDataRoot returns when the
    /// cache, the XML file and the URL all gave no data.
    /// </summary>
    private static readonly int defaultPort = -1;

    // 中心服务器地址配置文件
    private static readonly string MAIN_URL = "http://update.example:8010/update/ip.txt";
    /// <summary>
    /// Line prefixes that parseDataRoot matches case-insensitively at the start of the first and
    /// second lines of the downloaded text.
    /// </summary>
    private static readonly string TAG_CENTER_ADRRESS = "CenterAddress";
    private static readonly string TAG_DOWNLOAD_URL = "DownloadUrl";

    // 加解密秘钥
    private static readonly string m_cKey = "YOUR_16BYTE_KEY!";
    /// <summary>
    /// Key bytes that each constructor passes to cryptoHelper.init.
    /// </summary>
    private static readonly Byte[] m_bKey = Encoding.UTF8.GetBytes(m_cKey);

    // 加解密
    private static readonly SymmetricCryptoHelper<RijndaelManaged> cryptoHelper = new SymmetricCryptoHelper<RijndaelManaged>();
    /// <summary>
    /// Encrypt and Decrypt each hold their own lock, so one encryption and one decryption may run
    /// on the shared helper at the same time, but never two of the same kind.
    /// </summary>
    private static readonly System.Object encryptLock = new System.Object();
    private static readonly System.Object decryptLock = new System.Object();

    /// <summary>
    /// Epoch that CurrentTimeMillis subtracts to get Unix milliseconds.
    /// </summary>
    private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private string fileDir;
    private string filePath;    //数据保存路径 
    private string orderFilePath;
    private string iosOrderFilePath;

    /// <summary>
    /// In-memory copy of the server record; once it is set, non-sync GetDataRoot calls return it
    /// without touching disk or network.
    /// </summary>
    private DataRoot root = null;

    private static LocalDataMgr instance = null;
    /// <summary>
    /// Appended to iOS order uids so that two orders created in the same millisecond for the same
    /// user still differ; it restarts at 1 with each new instance.
    /// </summary>
    private int iosOrderSeq = 1;

    public static LocalDataMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new LocalDataMgr();
        }
        return instance;
    }

    /// <summary>
    /// The directory only takes effect on the first call; once an instance exists it is returned
    /// unchanged, with its original paths.
    /// </summary>
    public static LocalDataMgr GetInstance(string dataFileDir)
    {
        if (instance == null)
        {
            instance = new LocalDataMgr(dataFileDir);
        }
        return instance;
    }

    private LocalDataMgr()
    {
        this.fileDir = Application.persistentDataPath;

        this.filePath = this.fileDir + "/" + fileName;
        orderFilePath = fileDir + "/" + orderFileName;
        iosOrderFilePath = fileDir + "/" + iosOrderFileName;
        // Paths join the directory and file names with '/'. cryptoHelper is static, so each
        // construction re-initialises the same helper with the same key.
        cryptoHelper.init(m_bKey);
    }

    private LocalDataMgr(string dataFileDir)
    {
        this.fileDir = dataFileDir;

        this.filePath = this.fileDir + "/" + fileName;
        orderFilePath = fileDir + "/" + orderFileName;
        iosOrderFilePath = fileDir + "/" + iosOrderFileName;
        cryptoHelper.init(m_bKey);
    }

    // 读取数据。如果本地没有数据或数据失效则远程读取。
    public DataRoot GetDataRoot()
    {
        // Same as GetDataRoot(false): cache first, then the file, then the network.
        DataRoot root = this.GetDataRoot(false);
        return root;
    }

    public DataRoot GetDataRoot(bool sync)
    {
        DataRoot root = null;

        // A failed fetch leaves this.root as it was, so the caller gets the earlier cached record,
        // or the default record if there was none.
        if (sync)       // 不根据缓存load，直接从url更新。
        {
            root = this.GetFromUrl();
            if (root != null)
            {
                this.SaveToXml(root);
                this.root = root;
            }

        }
        else
        {
            if (this.root == null)  // 1 缓存中无cache时从xml中读取，xml读取失败则从url读取，url读取成功时同步xml。
            {
                // An exception while deserializing a malformed file is not caught here and reaches
                // the caller.
                root = this.GetFromXml();

                if (root == null)
                {
                    root = this.GetFromUrl();
                    if (root != null)
                    {
                        this.SaveToXml(root);
                    }
                }
                // Assigned even when null, so a later call tries the file and the network again.
                this.root = root;
            }
        }

        // The default record is built anew and not cached, so every later call retries loading.
        if (this.root == null)      // 读取出错
        {
            return new DataRoot()
            {
                centerIp = LocalDataMgr.defaultIp,
                centerPort = LocalDataMgr.defaultPort
            };
        }

        return this.root;
    }


    /// <summary>
    /// Any failure is swallowed and returned as null, which GetDataRoot treats as no data. This
    /// covers network errors, a non-success status (raised by GetResponse as a WebException) and
    /// parse errors such as a missing line or a non-numeric port.
    /// </summary>
    private DataRoot GetFromUrl()
    {
        string pkg = null;
        try
        {
            using (HttpWebResponse res = LocalDataMgr.CreateHttpResponse(LocalDataMgr.MAIN_URL))
            {
                pkg = LocalDataMgr.GetResponseBody(res);
            }
            return this.parseDataRoot(pkg);
        }
        catch (Exception ex1)
        {
            return null;
        }
    }

    /**
     * CenterAddress ip:port
     * DownloadUrl url
     * DownloadUrl-渠道 url
     * ...
     *
     * 增加不同渠道包解析
     */
    private DataRoot parseDataRoot(string pkg)
    {
        DataRoot data = new DataRoot();

        StringReader sr = new StringReader(pkg);

        // 第一项中心服务器
        string tmp = sr.ReadLine().Trim();

        // Example: "CenterAddress host:9000" leaves "host:9000" after the prefix is cut and
        // trimmed. That splits on ':' into {"host","9000"}, giving centerIp "host" and centerPort
        // 9000; a space separator works the same way. Without the prefix, both fields keep their
        // defaults (null and 0).
        if (tmp.StartsWith(LocalDataMgr.TAG_CENTER_ADRRESS, true, new System.Globalization.CultureInfo("en")))
        {
            string tmp1 = tmp.Substring(LocalDataMgr.TAG_CENTER_ADRRESS.Length).Trim();
            string[] tmp2 = tmp1.Split(new char[] { ' ', ':' });
            string ip = tmp2[0];
            int port = int.Parse(tmp2[1]);

            data.centerIp = ip;
            data.centerPort = port;
        }

        // 第二项默认下载地址
        tmp = sr.ReadLine().Trim();
        // If the text ended after the first line, the ReadLine above returned null and Trim threw,
        // so GetFromUrl returns null.
        if (tmp.StartsWith(LocalDataMgr.TAG_DOWNLOAD_URL, true, new System.Globalization.CultureInfo("en")))
        {
            string downloadUrl = tmp.Substring(LocalDataMgr.TAG_DOWNLOAD_URL.Length).Trim();
            data.downloadUrl = downloadUrl;
        }

        // 第三项其他下载地址
        if (CLIENT_SRC_TYPE != null)
        {
            // This match is exact and case-sensitive, unlike the prefix test below. For example,
            // "DownloadUrl-a03 <url>" replaces the default address with <url>, and because of the
            // break the first matching line wins. Prefixed lines with any other first token are
            // skipped.
            string srcTypeTag = TAG_DOWNLOAD_URL + "-" + CLIENT_SRC_TYPE;
            tmp = sr.ReadLine();
            while (tmp != null)
            {
                tmp = tmp.Trim();

                if (tmp.StartsWith(LocalDataMgr.TAG_DOWNLOAD_URL, true, new System.Globalization.CultureInfo("en")))
                {
                    string[] dataArr = tmp.Split(new char[] { ' ' });

                    if (dataArr[0].Trim() == srcTypeTag)
                    {
                        data.downloadUrl = dataArr[1].Trim();
                        break;
                    }

                }

                tmp = sr.ReadLine();
            }
        }

        return data;
    }

    /// <summary>
    /// Returns null when no file exists; the stream is closed even if deserialization throws.
    /// </summary>
    private DataRoot GetFromXml()
    {
        if (!File.Exists(filePath))
        {
            return null;
        }

        FileStream fs = new FileStream(this.filePath, FileMode.Open);
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DataRoot));
            DataRoot card = (DataRoot)serializer.Deserialize(fs);
            return card;
        }
        finally
        {
            fs.Close();
        }
    }

    /// <summary>
    /// FileMode.Create truncates an existing file, so after a successful write it holds only the
    /// record just written.
    /// </summary>
    public void SaveToXml(DataRoot root)
    {
        FileStream fs = new FileStream(this.filePath, FileMode.Create);
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DataRoot));
            serializer.Serialize(fs, root);
        }
        finally
        {
            fs.Close();
        }
    }


    /// <summary>
    /// Throws ArgumentNullException for a null or empty URL. Otherwise it sends an HTTP/1.1 GET and
    /// returns the response, which the caller disposes.
    /// </summary>
    private static HttpWebResponse CreateHttpResponse(string reqUrl)
    {
        if (string.IsNullOrEmpty(reqUrl))
        {
            throw new ArgumentNullException("request url is null");
        }

        HttpWebRequest request = WebRequest.Create(reqUrl) as HttpWebRequest;
        request.Method = "GET";
        request.ProtocolVersion = HttpVersion.Version11;
        return request.GetResponse() as HttpWebResponse;
    }

    private static string GetResponseBody(HttpWebResponse response)
    {
        Stream stream = response.GetResponseStream();

        // Gzip-encoded bodies are unwrapped before being decoded as UTF-8; any other content
        // encoding is read as it is.
        if (response.Headers["Content-Encoding"] != null && response.Headers["Content-Encoding"].ToLower().Contains("gzip"))
        {
            stream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress);
        }

        StreamReader read = new StreamReader(stream, Encoding.UTF8);

        string data = read.ReadToEnd();
        read.Close();
        stream.Close();
        return data;
    }


    /* 留尾单处理 /**************************************************************************/
    public List<String> GetPendingOrders()
    {
        lock (this)
        {
            if (!File.Exists(orderFilePath))
            {
                return new List<String>();
            }

            FileStream fs = new FileStream(orderFilePath, FileMode.Open);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(PendingOrders));
                PendingOrders root = (PendingOrders)serializer.Deserialize(fs);

                return new List<String>(root.orderIds);
            }
            catch (Exception ex1)
            {
                return new List<String>();
            }
            finally
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// Overwrites the whole file with the given list; serialization errors are ignored.
    /// </summary>
    private void SavePendingOrders(List<String> pendingOrderIds)
    {
        lock (this)
        {
            FileStream fs = new FileStream(orderFilePath, FileMode.Create);
            try
            {
                PendingOrders root = new PendingOrders();
                root.orderIds = pendingOrderIds;

                XmlSerializer serializer = new XmlSerializer(typeof(PendingOrders));
                serializer.Serialize(fs, root);
            }
            catch (Exception ex1)
            {

            }
            finally
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// An id already stored is not added twice. C# lock is re-entrant, so the nested calls that
    /// lock the same instance do not block.
    /// </summary>
    public void AddPendingOrder(String pendingOrderId)
    {
        lock (this)
        {
            List<String> pendingOrderIds = GetPendingOrders();
            if (!pendingOrderIds.Contains(pendingOrderId))
            {
                pendingOrderIds.Add(pendingOrderId);
            }
            SavePendingOrders(pendingOrderIds);
        }

    }

    /// <summary>
    /// Removes every copy of each id, because List.Remove drops only the first match. Example:
    /// stored {a,b,a} with pendingOrderIds {a} counts two matches, removes twice and leaves {b}.
    /// Ids not stored are ignored, and the file is rewritten even when nothing changed.
    /// </summary>
    public void RemovePendingOrders(string[] pendingOrderIds)
    {
        lock (this)
        {
            List<String> orders = GetPendingOrders();

            for (int i = 0; i < pendingOrderIds.Length; i++)
            {
                int count = 0;
                for (int j = 0; j < orders.Count; j++)
                {
                    if (orders[j] == pendingOrderIds[i])
                    {
                        count++;
                    }
                }

                for (int j = 0; j < count; j++)
                {
                    orders.Remove(pendingOrderIds[i]);
                }
            }
            SavePendingOrders(orders);
        }
    }

    /* iOS留尾单处理 /**************************************************************************/
    private void SaveIosPendingOrders(List<IosPendingOrder> pendingOrderList)
    {
        lock (this)
        {
            FileStream fs = new FileStream(iosOrderFilePath, FileMode.Create);
            try
            {
                IosPendingOrders root = new IosPendingOrders();
                root.array = pendingOrderList.ToArray();

                XmlSerializer serializer = new XmlSerializer(typeof(IosPendingOrders));
                serializer.Serialize(fs, root);
            }
            catch (Exception ex1)
            {

            }
            finally
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// Each entry's uid, userId and receipt are rebuilt by decrypting msg and splitting on '|'. For
    /// example, "42_1700000000000_1|42|R" gives uid "42_1700000000000_1", userId 42 and receipt
    /// "R". Any failure (bad XML, bad cipher text or a bad field) deletes the file and returns an
    /// empty list.
    /// </summary>
    public List<IosPendingOrder> GetIosPendingOrders()
    {
        lock (this)
        {
            if (!File.Exists(iosOrderFilePath))
            {
                return new List<IosPendingOrder>();
            }

            FileStream fs = new FileStream(iosOrderFilePath, FileMode.Open);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(IosPendingOrders));
                IosPendingOrders root = (IosPendingOrders)serializer.Deserialize(fs);

                List<IosPendingOrder> orders = new List<IosPendingOrder>(root.array);
                for (int i = 0; i < orders.Count; i++)
                {
                    string original = Decrypt(orders[i].msg);

                    string[] dataArray = original.Split('|');
                    orders[i].uid = dataArray[0];
                    orders[i].userId = Int32.Parse(dataArray[1]);
                    orders[i].receipt = dataArray[2];
                }

                return orders;
            }
            catch (Exception ex1)
            {
                System.IO.File.Delete(iosOrderFilePath);
                return new List<IosPendingOrder>();
            }
            finally
            {
                fs.Close();
            }
        }
    }

    /// <summary>
    /// The uid is userId_milliseconds_sequence; for user 42 at 1700000000000 ms with sequence 1 it
    /// is "42_1700000000000_1". The method encrypts "uid|userId|receipt" into msg, appends the
    /// entry and rewrites the file. It returns the uid, the value RemoveIosPendingOrders matches
    /// against.
    /// </summary>
    public string AddIosPendingOrder(int userId, String receipt)
    {
        lock (this)
        {
            List<IosPendingOrder> pendingOrderIds = GetIosPendingOrders();

            IosPendingOrder iosPendingOrder = new IosPendingOrder();
            iosPendingOrder.uid = userId + "_" + CurrentTimeMillis() + "_" + (iosOrderSeq++);
            iosPendingOrder.userId = userId;
            iosPendingOrder.receipt = receipt;

            string original = iosPendingOrder.uid + "|" + iosPendingOrder.userId + "|" + iosPendingOrder.receipt;
            iosPendingOrder.msg = Encrypt(original);

            pendingOrderIds.Add(iosPendingOrder);
            this.SaveIosPendingOrders(pendingOrderIds);

            return iosPendingOrder.uid;
        }
    }

    /// <summary>
    /// Null or empty input returns before any locking or file access. For each uid only the first
    /// entry whose decrypted uid matches is removed; the file is rewritten afterwards in any case.
    /// </summary>
    public void RemoveIosPendingOrders(string[] uids)
    {
        if (uids == null || uids.Length == 0)
        {
            return;
        }

        lock (this)
        {

            List<IosPendingOrder> orders = GetIosPendingOrders();

            for (int j = 0; j < uids.Length; j++)
            {
                for (int i = 0; i < orders.Count; i++)
                {
                    string original = Decrypt(orders[i].msg);

                    string[] dataArray = original.Split('|');
                    string orderUid = dataArray[0];

                    if (uids[j] == orderUid)
                    {
                        orders.Remove(orders[i]);
                        // Leaving the inner loop right after Remove avoids reading the shifted
                        // indices.
                        break;
                    }
                }
            }
            SaveIosPendingOrders(orders);
        }
    }



    /// <summary>
    /// Milliseconds since the Unix epoch in UTC, truncated to a whole number.
    /// </summary>
    private static long CurrentTimeMillis()
    {
        return (long)((DateTime.UtcNow - Jan1st1970).TotalMilliseconds);
    }

    private static string Encrypt(string src)
    {
        lock (encryptLock)
        {
            return cryptoHelper.Encrypt(src);
        }
    }

    private static string Decrypt(string src)
    {
        lock (decryptLock)
        {
            return cryptoHelper.Decrypt(src);
        }
    }

}


/// <summary>
/// Root of orderData.xml; like the other two root types it is written under the element name "xml".
/// </summary>
[XmlRoot("xml")]
public class PendingOrders
{
    public List<String> orderIds;
}

[XmlRoot("xml")]
public class IosPendingOrders
{
    public IosPendingOrder[] array;
}

/// <summary>
/// One iOS order; of its fields only msg is persisted.
/// </summary>
public class IosPendingOrder
{
    [XmlIgnoreAttribute]
    public string uid;
    [XmlIgnoreAttribute]
    public int userId;
    [XmlIgnoreAttribute]
    public string receipt;

    public string msg;
}

[XmlRoot("xml")]
public class DataRoot
{
    public string centerIp;
    public int centerPort;
    public string downloadUrl;

    public bool isSrcTypeSent;

    /// <summary>
    /// Joins the three fields with ':', e.g. "host:9000:" when downloadUrl is null.
    /// </summary>
    public string ToString()
    {
        return this.centerIp + ":" + this.centerPort + ":" + this.downloadUrl;
    }
}
