/*
 * Parses a comma-separated text asset from Res/Tables into rowAL, one list of cell strings per
 * kept line, and indexes it by integer id and field name. The second kept line names the fields,
 * and every later line is a data row whose first cell is its id. Loading runs in a fixed order:
 * split and unquote lines, record field columns, map ids to rows, then call the virtual
 * postProcess so a subclass can build typed records. Merge splices another table's data rows in
 * and rebuilds the id map.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace config{
[System.Serializable]
public class csvloader{
    [SerializeField]
    public List<List<string>> rowAL;
    
    [SerializeField]
    public Hashtable keys = new Hashtable();
    
    [SerializeField]
    public string fileName;
    
    [SerializeField]
    public int RowCount;
    
    /// <summary>
    /// Parallel lists: fieldKey[n] is a header name and fieldValue[n] is its raw column index,
    /// which drifts from n once a blank header cell is skipped.
    /// </summary>
    [SerializeField]
    public List<string> fieldKey;
    
    [SerializeField]	
    public List<int> fieldValue;
    
	[NonSerialized]
	private int nFieldCount;

    [NonSerialized]
    private int quotaCount;

    [NonSerialized]
    private string[] dataArray;

    private bool passZero = true;

    public csvloader(string fileName, bool passZero = true, bool unpackFirst = false){
		rowAL = new List<List<string>>();

        fieldKey = new List<string>();
        fieldValue = new List<int>();

        this.passZero = passZero;
		this.fileName = fileName;    
        // Ready must finish before doPostProcess, since a subclass's postProcess reads the rows,
        // columns and id map that Ready builds.
        Ready();
        doPostProcess();

	}

    public csvloader()
    {

    }

    [NonSerialized]
    public static List<csvloader> cvss = new List<csvloader>();
    public static List<csvloader> cvss2 = new List<csvloader>();

    private int ColCount { get { return fieldKey.Count; } }

    private void LoadCsvFile(){
		if( fileName.Equals(string.Empty) ){
			throw new Exception ("请指定要载入的CSV文件名");		
		}
		//加载csv文件后，解析对应的文件
        TextAsset tAsset = UnityEngine.Resources.Load("Res/Tables/"+this.fileName, typeof(TextAsset)) as TextAsset;
        //待加载csv文件的目录和文件名
        if( tAsset == null ){
            throw new Exception ("指定的CSV文件("+ fileName + ")不存在");
		}
		
        processData(tAsset);
	}
	
	public void LoadCsvFile2(){
		if( fileName.Equals(string.Empty) ){
			throw new Exception ("请指定要载入的CSV文件名");		
		}
		//加载csv文件后，解析对应的文件
        TextAsset tAsset = UnityEngine.Resources.Load("Res/Tables/"+this.fileName, typeof(TextAsset)) as TextAsset;
        //待加载csv文件的目录和文件名
        if( tAsset == null ){
            throw new Exception ("指定的CSV文件("+ fileName + ")不存在");
		}
		
        processData(tAsset);
		RowCount = rowAL.Count;
		parseFieldKey();
		preProcess();
        doPostProcess();
	}

    private void processData(TextAsset tAsset)
    {
        string[] temp_st;

        // Splits on LF with an optional CR; a trailing newline leaves an empty last piece, which
        // AddNewDataLine drops because its first cell is empty.
        System.Text.RegularExpressions.Regex regStr = new System.Text.RegularExpressions.Regex(@"\r?\n");
        temp_st = regStr.Split(tAsset.text);
        string tempString = string.Empty;

        for (int i = 0; i < temp_st.Length; i++ )
        {
            string str = temp_st[i];
            if( str == null ){
                break;
            }
            //必须采用这个循环去解析读出来的字符串，以处理单元格中带回车符的情况
            if( tempString == string.Empty ){
                tempString = str;
            } else {
                tempString = tempString + "\r\n" + str;
            }

            //对单元格中带回车符的处理方法：若为奇数个引号，则下一行合上原来的行；若是偶数个，则不用更改
            if ( !IfOddQuota(tempString) )
            {
                //将数据存储。
                AddNewDataLine(tempString);
                //将其清空。
                tempString = string.Empty;
            } else {
                UnityEngine.Debug.Log("quota, filename=" + fileName);
            }
        }

        if (tempString.Length > 0)
        {
            throw new Exception("CSV文件的格式有错误");
        }        
    }

	public void Ready(){
		LoadCsvFile();
		RowCount = rowAL.Count;
		parseFieldKey();
		preProcess();
	}
	
	/// <summary>
	/// Reads rowAL[1], so a table needs at least two kept lines. Blank names are skipped;
	/// duplicates are logged yet still added, and GetIndexOfColum resolves a duplicate to its first
	/// column. Example: header ID,,Name gives fieldKey [ID, Name] and fieldValue [0, 2].
	/// </summary>
	private void parseFieldKey(){
		for(int i=0; i<rowAL[1].Count; i++){
			string keystring = rowAL[1][i].ToString();
			if( keystring.Equals(string.Empty)){
				continue;
			}
			if(fieldKey.Contains(keystring)){
                UnityEngine.Debug.LogError("Duplicate Table(" + fileName + ") Field:" + keystring
                        + " on " + i + ", fieldKey.count:" + fieldKey.Count);                
            }
			fieldKey.Add(keystring);
			fieldValue.Add(i);
		}
	}
	
	/// <summary>
	/// Each data row's first cell must parse as an int, and Hashtable.Add throws on a repeated id,
	/// so a non-numeric or repeated id stops loading.
	/// </summary>
	private void preProcess(){
		for(int i=2; i<=rowAL.Count-1; i++){
			keys.Add( int.Parse(rowAL[i][0]), i );
		}
	}
	
	public void doPostProcess(){
		postProcess();
	}
	
	protected virtual void postProcess(){

	}

    /// <summary>
    /// Finds the row through keys and the column through GetIndexOfColum; an unknown id or field
    /// logs a warning and yields an empty string instead of throwing.
    /// </summary>
    public string GetFiledData(int id, string fieldName)
	{
	    if (passZero && id == 0)
	    {
	        return string.Empty;
	    }
		
		int row = -1;
        if (keys.ContainsKey(id))
        {
            row = (int)keys[id];
        }
		
		if( row >= 0 ){
			int col = GetIndexOfColum(fieldName);
			return col >= 0 ? rowAL[row][col] : string.Empty;
		} else {
            UnityEngine.Debug.LogWarning("can't find id:"+id+", fileName:"+fileName);
            return string.Empty;
        }
	}

    /// <summary>
    /// Row must be in 1..RowCount-1, so the first kept line is refused; col is checked against the
    /// count of named fields, not the row's length, and a column past the end of a short row gives
    /// empty.
    /// </summary>
    public string this[int row, int col]
    {
        get{
            CheckRowValid(row);
            CheckColValid(col);
            //用于处理ignores logic bug
            if (col >= rowAL[row].Count) return string.Empty;
            return rowAL[row][col];
        }
    }

    /// <summary>
    /// Returns the stored row lists themselves for data rows whose cell in the named column equals
    /// value exactly, so editing them edits this table.
    /// </summary>
    public List<List<string>> GetValue(string key, string value)
    {
        List<List<string>> returnList = new List<List<string>>();
        int col = GetIndexOfColum(key);
        if(col == -1)
        {
            throw new Exception("找不到字段：" + key + ".");
        }
        for (int i = 2; i <= rowAL.Count - 1; i++)
            if (value == rowAL[i][col])
            {
                returnList.Add(rowAL[i]);
            }
        return returnList; 
    }

    /// <summary>
    /// 根据列的名字查找列的索引位置
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int GetIndexOfColum(string name)
    {
        if(fieldKey.Contains(name)){
            return fieldValue[fieldKey.IndexOf(name)];
        } else {
            UnityEngine.Debug.LogWarning("no match Table(" + fileName + ") field:" + name);
            return -1;
        }
    }

    /// <summary>
    /// 检查当前行是否有数据
    /// </summary>
    /// <param name="row"></param>
    private void CheckRowValid(int row)
    {
        if (row <= 0)
        {
            throw new Exception("行数不能小于0");
        }
        if (row >= RowCount)
        {
            throw new Exception("没有当前行的数据");
        }
    }

    private void CheckMaxRowValid(int maxRow)
    {
        if (maxRow <= 0 && maxRow != -1)
        {
            throw new Exception("行数不能等于0或小于-1");
        }
        if (maxRow > RowCount)
        {
            throw new Exception("没有当前行的数据");
        }
    }

    /// <summary>
    /// 检查当前列是否有数据
    /// </summary>
    /// <param name="col"></param>
    private void CheckColValid(int col)
    {
        if (col < 0)
        {
            throw new Exception("列数不能小于0");
        }
        if (col > ColCount)
        {
            throw new Exception("没有当前列的数据");
        }
    }

    private void CheckMaxColValid(int maxCol)
    {
        if (maxCol <= 0 && maxCol != -1)
        {
            throw new Exception("列数不能等于0或小于-1");
        }
        if (maxCol > ColCount)
        {
            throw new Exception("没有当前列的数据");
        }
    }

    private string GetDeleteQuotaDataLine(string fileDataLine)
    {
        return fileDataLine.Replace("\"\"", "\"");
    }



    /// <summary>
    /// 判断当前字符串是否包含了奇数个引号
    /// </summary>
    /// <param name="dataLine"></param>
    /// <returns></returns>
    private bool IfOddQuota(string dataLine)
    {
        // An odd total of double quotes means a quoted cell is still open across a line break.
        quotaCount = 0;
        int index = 0;
        while ((index = dataLine.IndexOf('"', index)) != -1)
        {
            index++;
            quotaCount++;
        }
        if (quotaCount % 2 == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断当前字符串开头是否包含了奇数个引号
    /// </summary>
    /// <param name="dataCell"></param>
    /// <returns></returns>
    private bool IfOddStartQuota(string dataCell)
    {
        // Counts only the unbroken leading run, so "x is odd and opens a quoted cell, while ""x,
        // an escaped quote, is even.
        quotaCount = 0;
        for (int i = 0; i < dataCell.Length; i++)
        {
            if (dataCell[i] == '"')
            {
                quotaCount++;
            }
            else
            {
                break;
            }
        }

        if (quotaCount % 2 == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断当前字符串结尾是否包含了奇数个引号
    /// </summary>
    /// <param name="dataCell"></param>
    /// <returns></returns>
    private bool IfOddEndQuota(string dataCell)
    {
        quotaCount = 0;
        for (int i = dataCell.Length - 1; i >= 0; i--)
        {
            if (dataCell[i] == '"')
            {
                quotaCount++;
            }
            else
            {
                break;
            }
        }

        if (quotaCount % 2 == 1)
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// 将格式正确的数据行添加到dataList中
    /// </summary>
    /// <param name="newDataLine"></param>
    private void AddNewDataLine(string newDataLine)
    {
        // Backslash-comma becomes a U+0001 placeholder so Split keeps it inside the cell; each
        // cell turns it back into a plain comma after unquoting.
        newDataLine = newDataLine.Replace("\\,", "\u0001");
		dataArray = newDataLine.Split(new char[] { ',' });
		// Lines with an empty first cell are dropped, so rowAL indexes count kept lines only, not
		// file lines.
		if(dataArray[0].Equals(string.Empty)){
			return;
		}
        if (nFieldCount == 0)
        {
            nFieldCount = dataArray.Length;//行的单元格数量，不含回车
        }

        List<string> dataRow = new List<string>();
        bool tempFlag = false;
        string tempString = string.Empty;
        // Example: "a,b",2 splits into "a, b" and 2; "a opens a span, b" ends with one quote and
        // closes it, so the row gets a,b and then 2.
        for (int i = 0; i < dataArray.Length; i++)
        {
            //检查是不是跨列了
            if (tempFlag)
            {
                //还在跨格，字符串直接连接上
                tempString = tempString + ',' + dataArray[i];
                if (IfOddEndQuota(dataArray[i]))
                {
                    //如果合并后字符串引号成对，则将处理后的字符串存储到dataRow中
                    dataRow.Add(GetHandleData(tempString).Replace("\u0001", ","));
                    tempFlag = false;
                }
                else
                {
                    //字符串引号不成对，则继续合并
                }
            }
            else//没有在跨格
            {
                //未跨格的情况下，检查某一格是不是有问题，是不是第一个引号为奇数
                if (IfOddStartQuota(dataArray[i]))
                {
				    // A cell that opens and closes its own quotes is complete; the length check
				    // stops a lone quote, being both first and last character, from counting as
				    // both ends.
				    if( IfOddEndQuota(dataArray[i]) && dataArray[i].Length > 2 && !IfOddQuota(dataArray[i]) ){
					    dataRow.Add(GetHandleData(dataArray[i]).Replace("\u0001", ","));
					    tempFlag = false;
				    } else {
				        //第一个引号是奇数，则进行合并
				        tempFlag = true;
				        tempString = dataArray[i];
				    }
                }
                else
                {
     				//格与格之间是正常的就插入字符串
					dataRow.Add(GetHandleData(dataArray[i]).Replace("\u0001", ","));
               }
            }
        }
        if (tempFlag)
        {
            throw new Exception("数据格式有问题");
        }
        rowAL.Add(dataRow);
    }

    /// <summary>
    /// 对单元格的数据进行修饰。具体修饰包括去除收尾空格，去除收尾引号等操作
    /// </summary>
    /// <param name="fileCellData"></param>
    /// <returns></returns>
    private string GetHandleData(string fileCellData)
    {
        if (fileCellData == string.Empty)
        {
            return string.Empty;
        }

        fileCellData = fileCellData.Trim();
        //检查合并后的字符串是否符合规格
        if (IfOddStartQuota(fileCellData))
        {
            // Example: "say ""hi""" has one leading and three trailing quotes, so the outer pair
            // is cut and doubled quotes collapse, giving say "hi".
            if (IfOddEndQuota(fileCellData))
            {
                //检查无问题后，去除没必要的引号
                return fileCellData.Substring(1, fileCellData.Length - 2).Replace("\"\"", "\"");
            }
            else
            {
                throw new Exception("数据引号无法匹配" + fileCellData);
            }
        }
        else
        {
            //去除引号，并且文件中双引号用双双引号表示，要还原成原来的双引号
            if (fileCellData.Length > 2 && fileCellData[0] == '"')
            {
                fileCellData = fileCellData.Substring(1,fileCellData.Length-2).Replace("\"\"", "\"");
            }
        }
        return fileCellData;
    }

    //用另一个同名字段的表，来合并两个字典
    public void Merge(csvloader loader)
	{
		RowCount+= loader.RowCount - 2;
		// Only the other table's first id places its whole block, leaving out its two header rows:
		// the block goes after the row whose id is below it and whose next id is above it, or
		// after the last row. Example: ids 1, 2, 10 and incoming 5 give insertPos 4, between 2 and
		// 10; an incoming id not above the first row's id keeps 2, before all data.
		int insertPos = 2;
		int loaderId = int.Parse( loader.rowAL[2][0] );
		for(int i=2; i<=rowAL.Count-1; i++){
			int rowId = int.Parse( rowAL[i][0] );
			int nextRowId = (i>=rowAL.Count-1? 0:int.Parse( rowAL[i+1][0] ) );
			if(loaderId>rowId){
				if(loaderId<nextRowId || nextRowId==0){
					insertPos = i +1;
					break;
				}
			}
			
		}
		
		// Removes the header rows from the other loader's own list, so that loader is changed by
		// the call; its fieldKey is not checked, so its columns must line up with these.
		loader.rowAL.RemoveRange(0, 2);
		rowAL.InsertRange(insertPos, loader.rowAL);
		
		// Indexes after the insert point have shifted, so every id is remapped; an id present in
		// both tables throws here, and postProcess is not run again.
		keys.Clear();
		for(int i=2; i<=rowAL.Count-1; i++){
			keys.Add(int.Parse(rowAL[i][0]), i);
		}
	}
}

}//config
