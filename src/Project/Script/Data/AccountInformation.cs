/*
 * Keeps the account login id, password and resource version in one record backed by SQLite.
 * loadDataBase fills the record from the local data file. Each property setter updates its field
 * and calls write, and writeData saves the whole record back to the same file.
 */
using UnityEngine;

using sg;

using staticData;

using Extends;

/// <summary>
/// Row type passed to SqliteProperty load and save. Its fields stay empty strings until a load
/// fills them.
/// </summary>
public class AccountInfo : SqliteProperty.SqliteData
{
	public string			vLoginID				= string.Empty;
	public string			vLoginPW				= string.Empty;
	public string			vResourceVersion		= string.Empty;
}

public class AccountInformation : GameData 
{
	private AccountInfo		vAccountInfo			= new AccountInfo();

	public AccountInformation()
	{
	}
	
	public override void init()
	{
		base.init();
		// Tags this object as the account-information data entry.
		vDataType	= define.GameDataType.AccountInformation;
	}
	
	public override void destroy()
	{
		base.destroy();
	}
	
	public override void gameDataUpDate()
	{
		base.gameDataUpDate();
	}
	
	public override void onPause(bool _value)
	{
	}
	
	public override void onResume(bool _value)
	{
	}
	
	protected override void writeData()
	{
		base.writeData();
		saveDataBase();
	}
	
	//Gets
	#region Gets
	#endregion
	
	//Sets
	#region Sets
	#endregion
	
	//Parsers
	#region Parsers
	public override void loadDataBase()
	{
		string				lFilePath		= @global.sFunction.getWriteFolder(@global.sValue.gLocalData);
		SqliteProperty		lDatabase		= new SqliteProperty();
		// load runs only when connect returns no error, but disconnect and destroy run either way.
		// After a failed connection, vAccountInfo keeps the values it had before.
		SqliteBase.Error	lError			= lDatabase.connect(lFilePath);
		if(lError == null)
		{
			lDatabase.load(vAccountInfo);
		}
		lDatabase.disconnect();
		lDatabase.destroy();
	}
	
	protected void saveDataBase()
	{
		string				lFilePath		= @global.sFunction.getWriteFolder(@global.sValue.gLocalData);
		SqliteProperty		lDatabase		= new SqliteProperty();
		SqliteBase.Error	lError			= lDatabase.connect(lFilePath);
		if(lError == null)
		{
			// The same connect-then-clean-up order as loading, so a failed connection skips the
			// save without throwing here.
			lDatabase.save(vAccountInfo);
		}
		lDatabase.disconnect();
		lDatabase.destroy();
	}
	#endregion

	public string p_Account_LoginID
	{
		get
		{
			return vAccountInfo.vLoginID;
		}
		set
		{
			vAccountInfo.vLoginID = value;
			// Every assignment triggers a write, so setting all three properties writes three
			// times.
			write();
		}
	}

	public string p_Account_LoginPW
	{
		get
		{
			return vAccountInfo.vLoginPW;
		}
		set
		{
			vAccountInfo.vLoginPW = value;
			write();
		}
	}

	public string p_ResourceVersion
	{
		get
		{
			return vAccountInfo.vResourceVersion;
		}
		set
		{
			vAccountInfo.vResourceVersion = value;
			write();
		}
	}
}
