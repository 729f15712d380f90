/*
 * Parses map block strings from MapDataStr into nested lookups by speed, then group, then type,
 * and builds runs of level data from them. setMapDatas must run first; until it does, the
 * speed-keyed generators find nothing and return empty MapDataArray objects. Each generator picks
 * one random group per speed and one random block per type within it. It then appends that block's
 * ground, coin and hurdle arrays plus one speed value per ground entry, which keeps the lists
 * aligned. SetMapSpeed and SetItemProbability work on the ArrayList fields instead and carry
 * chain, history and item state from one call to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapDataList : MonoBehaviour
{
	private const string MAP_TYPE_LOCK			= "LOCK";
	
	//-------------------------------------------------------
	
	public ArrayList mapDatas;
	public ArrayList mapItemDatas;
	public ArrayList mapHurdleDatas;
	public ArrayList mapSpeedDatas;
	public ArrayList mapItemUseDatas;
	/// <summary>
	/// Keyed by the speed as text, then by step. Each value is the recorded type number as text, or
	/// LOCK for type 0.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> mapHistory;
	/// <summary>
	/// Positions in mapDatas where a stage begins, taken from mapDatas.Count when a path is chosen.
	/// </summary>
	public List<int> stageIndexes;
	
	/// <summary>
	/// Maps speed, then group string, then type, to every parsed block with those values. Duplicate
	/// input strings add duplicate blocks, which raises their chance of being picked.
	/// </summary>
	private Dictionary<int, Dictionary<string, Dictionary<string, List<MapDataBlock>>>>
		mapDataDic	= new Dictionary<int, Dictionary<string, Dictionary<string, List<MapDataBlock>>>>();
	
	private Dictionary<int, Dictionary<string, Dictionary<string, List<MapDataBlock>>>>
		feverDataDic	= new Dictionary<int, Dictionary<string, Dictionary<string, List<MapDataBlock>>>>();
	
	/// <summary>
	/// Chain state: the stages left in a chain and the speed, type and step that started it.
	/// _chainStepSkip holds the step where a chain ended; seeing that step again starts a one-stage
	/// chain.
	/// </summary>
	private int	_chainCount = 0;
	private float _chainSpeed = 0f;
	private bool _isItemProbability = false;
	private int	_itemProbabilityIndex = 0;
	private int	_chainType = -1;
	private string _chainStep = string.Empty;
	private string _chainStepSkip = string.Empty;
	/// <summary>
	/// The stage offset, remaining count and total chosen from an item ratio string, which
	/// SetItemProbability counts down.
	/// </summary>
	private int _itemRandomIndex = -1;
	private int _itemRandomCount = -1;
	private int _itemRandomCountTotal = -1;
	private bool _isChangeTypeForItemSetting = false;
	/// <summary>
	/// The denominator for re-picking a known path. It is reset to 2 on each new path and raised
	/// after every roll.
	/// </summary>
	private int _mapSelectRate = 0;
	
	//-------------------------------------------------------
	
	private void Start ()
	{
	}
	
	//-------------------------------------------------------

	public ArrayList GetMapData()
	{
		ArrayList sum	= new ArrayList();
		
		// Each element must itself be an ArrayList, or the foreach cast throws. The result is a
		// new flattened list.
		foreach( ArrayList a  in mapDatas )
		{
			sum.AddRange( a );
		}
		
		return sum;
	}
	
	public ArrayList GetMapData( int index_p )
	{
		// Returns the stored inner list itself, so changes to the result change mapDatas.
		return (ArrayList)mapDatas[index_p];
	}
	
	public ArrayList GetMapItemData()
	{
		ArrayList sum	= new ArrayList();
		
		foreach( ArrayList a  in mapItemDatas )
		{
			sum.AddRange( a );
		}
		
		return sum;
	}
	public ArrayList GetMapItemData( int index_p )
	{
		return (ArrayList)mapItemDatas[index_p];
	}
	
	public ArrayList GetMapHurdleData()
	{
		ArrayList sum	= new ArrayList();
		
		foreach( ArrayList a  in mapHurdleDatas )
		{
			sum.AddRange( a );
		}
		
		return sum;
	}
	
	public ArrayList GetMapHurdleData( int index_p )
	{
		return (ArrayList)mapHurdleDatas[index_p];
	}
	
	public ArrayList GetMapSpeedData()
	{
		ArrayList sum	= new ArrayList();

		foreach( ArrayList a in mapSpeedDatas )
		{
			sum.AddRange( a );
		}
		
		return sum;
	}
	
	public ArrayList GetMapSpeedData( int index_p )
	{
		return (ArrayList)mapSpeedDatas[index_p];
	}
	
	public ArrayList GetMapItemUseData()
	{
		ArrayList sum	= new ArrayList();
		
		foreach( ArrayList a  in mapItemUseDatas )
		{
			sum.AddRange( a );
		}
		
		return sum;
	}
	
	public ArrayList GetMapItemUseData( int index_p )
	{
		return (ArrayList)mapItemUseDatas[index_p];
	}
	
	//-------------------------------------------------------

	public void setMapDatas()
	{
		// Clearing first makes repeated calls rebuild the lookup instead of adding to it.
		mapDataDic.Clear();
		
		foreach( string data in MapDataStr.mapDataList )
		{
			MapDataBlock block	= new MapDataBlock( data );
			
			Dictionary<string, Dictionary<string, List<MapDataBlock>>>
			speedDic;
			
			if( mapDataDic.ContainsKey( block.speed ) )
			{
				speedDic	= mapDataDic[block.speed];
			}
			else
			{
				speedDic	= new Dictionary<string, Dictionary<string, List<MapDataBlock>>>();
				mapDataDic.Add( block.speed, speedDic );
			}
			
			Dictionary<string, List<MapDataBlock>>
			groupDic;
			
			if( speedDic.ContainsKey( block.groupStr ) )
			{
				groupDic	= speedDic[block.groupStr];
			}
			else
			{
				groupDic	= new Dictionary<string, List<MapDataBlock>>();
				speedDic.Add( block.groupStr, groupDic );
			}
			
			List<MapDataBlock>
			typeList;
			
			if( groupDic.ContainsKey( block.type ) )
			{
				typeList	= groupDic[block.type];
			}
			else
			{
				typeList	= new List<MapDataBlock>();
				groupDic.Add( block.type, typeList );
			}
			
			typeList.Add( block );
		}
		
		
		feverDataDic.Clear();
		
		foreach( string data in MapDataStr.feverDataList )
		{
			MapDataBlock block	= new MapDataBlock( data );
			
			Dictionary<string, Dictionary<string, List<MapDataBlock>>>
			speedDic;
			
			if( feverDataDic.ContainsKey( block.speed ) )
			{
				speedDic	= feverDataDic[block.speed];
			}
			else
			{
				speedDic	= new Dictionary<string, Dictionary<string, List<MapDataBlock>>>();
				feverDataDic.Add( block.speed, speedDic );
			}
			
			Dictionary<string, List<MapDataBlock>>
			groupDic;
			
			if( speedDic.ContainsKey( block.groupStr ) )
			{
				groupDic	= speedDic[block.groupStr];
			}
			else
			{
				groupDic	= new Dictionary<string, List<MapDataBlock>>();
				speedDic.Add( block.groupStr, groupDic );
			}
			
			List<MapDataBlock>
			typeList;
			
			if( groupDic.ContainsKey( block.type ) )
			{
				typeList	= groupDic[block.type];
			}
			else
			{
				typeList	= new List<MapDataBlock>();
				groupDic.Add( block.type, typeList );
			}
			
			typeList.Add( block );
		}

	}
	
	
	public MapDataArray getTutorialData()
	{
		MapDataArray data	= new MapDataArray();
		
		foreach( string block in MapDataStr.tutorialDataList )
		{
			MapDataBlock mapData	= new MapDataBlock( block );
			
			// One speed per ground entry keeps mapSpeedDatas aligned by index with mapDatas. The
			// tutorial uses every block in list order, with no random choice.
			for( int i = 0; i < mapData.getGroundArray().Length; ++i )
			{
				List<float>	tmpSpeed	= new List<float>();
				tmpSpeed.Add( mapData.speed );
				
				data.mapSpeedDatas.AddRange( tmpSpeed );
			}
			
			data.mapDatas.AddRange( mapData.getGroundArray() );
			data.mapItemDatas.AddRange( mapData.getCoinArray() );
			data.mapHurdleDatas.AddRange( mapData.gethurdleArray() );
		}
		
		return data;
	}
	
	public MapDataArray getAllData()
	{
		MapDataArray data	= new MapDataArray();

		List<int>	speedList	= new List<int>( mapDataDic.Keys );

		// Speeds are visited in the dictionary's enumeration order, which is not sorted.
		foreach( int speed in speedList )
		{
			List<string>	groupList	= new List<string>( mapDataDic[speed].Keys );
			
			// The upper bound is exclusive, so with three groups number is 0, 1 or 2.
			int	number	= Random.Range( 0, mapDataDic[speed].Keys.Count );
			string	group	= groupList.ToArray()[number];
			
			Dictionary<string, List<MapDataBlock>>
			groupDic	= mapDataDic[speed][group];
			
			foreach( string type in groupDic.Keys )
			{
				List<MapDataBlock>	typeList	= groupDic[type];
				
				MapDataBlock	mapData	= typeList[Random.Range( 0, typeList.Count )];
				
				
				for( int i = 0; i < mapData.getGroundArray().Length; ++i )
				{
					List<float>	tmpSpeed	= new List<float>();
					tmpSpeed.Add( mapData.speed );
					
					data.mapSpeedDatas.AddRange( tmpSpeed );
				}
				
				data.mapDatas.AddRange( mapData.getGroundArray() );
				data.mapItemDatas.AddRange( mapData.getCoinArray() );
				data.mapHurdleDatas.AddRange( mapData.gethurdleArray() );
			}
		}
		
		return data;
	}
	
	
	public MapDataArray getDataAtSpeed( int speed )
	{
		MapDataArray data	= new MapDataArray();

		// An unknown speed yields empty lists rather than an error.
		if( mapDataDic.ContainsKey( speed ) )
		{
			List<string>	groupList	= new List<string>( mapDataDic[speed].Keys );
			
			int	number	= Random.Range( 0, mapDataDic[speed].Keys.Count );
			string	group	= groupList.ToArray()[number];
			
			Dictionary<string, List<MapDataBlock>>
			groupDic	= mapDataDic[speed][group];
			
			foreach( string type in groupDic.Keys )
			{
				List<MapDataBlock>	typeList	= groupDic[type];
				
				MapDataBlock	mapData	= typeList[Random.Range( 0, typeList.Count )];
				
				
				for( int i = 0; i < mapData.getGroundArray().Length; ++i )
				{
					List<float>	tmpSpeed	= new List<float>();
					tmpSpeed.Add( mapData.speed );
					
					data.mapSpeedDatas.AddRange( tmpSpeed );
				}
				
				data.mapDatas.AddRange( mapData.getGroundArray() );
				data.mapItemDatas.AddRange( mapData.getCoinArray() );
				data.mapHurdleDatas.AddRange( mapData.gethurdleArray() );
			}
		}

		return data;
	}
	
	
	/// <summary>
	/// Uses the same selection as getAllData, drawn from the fever blocks.
	/// </summary>
	public MapDataArray getFeverData()
	{
		MapDataArray data	= new MapDataArray();

		List<int>	speedList	= new List<int>( feverDataDic.Keys );

		foreach( int speed in speedList )
		{
			List<string>	groupList	= new List<string>( feverDataDic[speed].Keys );
			
			int	number	= Random.Range( 0, feverDataDic[speed].Keys.Count );
			string	group	= groupList.ToArray()[number];
			
			Dictionary<string, List<MapDataBlock>>
			groupDic	= feverDataDic[speed][group];
			
			foreach( string type in groupDic.Keys )
			{
				List<MapDataBlock>	typeList	= groupDic[type];
				
				MapDataBlock	mapData	= typeList[Random.Range( 0, typeList.Count )];
				
				
				for( int i = 0; i < mapData.getGroundArray().Length; ++i )
				{
					List<float>	tmpSpeed	= new List<float>();
					tmpSpeed.Add( mapData.speed );
					
					data.mapSpeedDatas.AddRange( tmpSpeed );
				}
				
				data.mapDatas.AddRange( mapData.getGroundArray() );
				data.mapItemDatas.AddRange( mapData.getCoinArray() );
				data.mapHurdleDatas.AddRange( mapData.gethurdleArray() );
			}
		}

		return data;
	}
	
	private void SetMapSpeed( float speed_p, string step, int type, int chain, string item )
	{
		_isChangeTypeForItemSetting = false;
		ArrayList speeds = new ArrayList();
		// mapSpeedDatas is padded until it holds one more entry than mapDatas. Each added entry is
		// this same 40-element list.
		for (int i = 0; i < 40; ++i)
		{
			speeds.Add(speed_p);
		}
		while (mapSpeedDatas.Count <= mapDatas.Count)
		{
			mapSpeedDatas.Add(speeds);
		}

		bool flag = false;
		bool flagNext = true;
		string speedStr = speed_p.ToString();
		Dictionary<string, string> convDic;

		this.mapHistory.TryGetValue(speedStr, out convDic);
		if (convDic == null)
		{
			convDic = new Dictionary<string, string>();
			mapHistory.Add(speedStr, convDic);
		}
		
		string historyType;
		convDic.TryGetValue(step, out historyType);

		// A step seen for the first time is always taken and recorded. The starting rate of 2
		// makes the next re-pick of a known path a 50% roll.
		if (historyType == null)
		{
			if(type == 0) {
				historyType = MAP_TYPE_LOCK;
			} else {
				historyType = type.ToString();
			}
			convDic.Add(step, historyType);
			flag = true;
			
			// 初めて通るパスは優先度低くしておく。
			_mapSelectRate = 2;
		}

		// Locked steps and newly recorded steps skip this roll. Otherwise the chance is 1 in
		// _mapSelectRate, which grows after each roll: 1/2, then 1/3, and so on. A hit replaces
		// the last stage instead of adding one, because flagNext becomes false.
		if (historyType != MAP_TYPE_LOCK && !flag)
		{
			int	mapRand	= Random.Range(0, _mapSelectRate);
			_mapSelectRate++;
			if(mapRand == 0) {
				// 低い確率で、パスが変わるので、アイテムをすり替える対象も切り替える
				flag = true;
				flagNext = false;
				if(item == string.Empty) {
					// アイテム設定が入力されていない場合は、切替を実施。
					// 入力されているようであれば、そのまま動作させて、切替を実施しない
					_isChangeTypeForItemSetting = true;
				}
			}
		}

		if (_chainCount == 0 && _chainStepSkip == step)
		{
			_chainCount = 1;
		}
		
		bool flagSpeedSet = false;
		
		// While a chain runs on another step, only a step with the chain's type is taken. The flag
		// branch below is not reached in that case, even for a new path.
		if (_chainCount > 0 && _chainStep != step)
		{
			if (_chainType == type)
			{
				convDic.Remove(step);
				convDic.Add(step, historyType);
				this.stageIndexes.Add(this.mapDatas.Count);
				_chainCount--;
				
				flagSpeedSet = true;

				// 規定回数に達したら、次の無いパスを優先するようにする。
				if (_chainCount <= 0)
				{
					_chainStepSkip = step;
				}
			}
		}
		else if (flag)
		{
			convDic.Remove(step);
			convDic.Add(step, historyType);
			if (flagNext)
			{
				this.stageIndexes.Add(this.mapDatas.Count);
			}
			else
			{
				// A re-pick overwrites the start of the most recent stage instead of adding a new
				// one.
				this.stageIndexes[stageIndexes.Count-1] = this.mapDatas.Count;
			}
			
			if (_chainCount > 0 && _chainSpeed == speed_p && _chainStep == step)
			{
				_chainType = type;
			}
			
			flagSpeedSet = true;
		}
		
		if (flagSpeedSet)
		{
			// アイテムの割合設定
			if(item != string.Empty)
			{
				// item holds comma-separated integer percentages, and a non-numeric entry makes
				// int.Parse throw. The values are summed cumulatively and compared with a roll
				// from 0 to 99. With "30,70" the bounds are 30 and 100, so a roll of 45 picks
				// offset 1. If every sum stays at or below the roll, _itemRandomIndex stays -1 and
				// _itemRandomCount keeps its earlier value.
				string[] itemRatioParam = item.Split(',');
				int[] itemRatio = new int[itemRatioParam.Length];
				for(int i=0; i<itemRatioParam.Length; i++) {
					itemRatio[i] = int.Parse(itemRatioParam[i]);
				}
				int itemIndex = Random.Range(0, 100);
				for(int i=0; i<itemRatio.Length-1; i++) {
					itemRatio[i+1] += itemRatio[i];
				}
				_itemRandomIndex = -1;
				for (int i = 0; i < itemRatio.Length; ++i)
				{
					if (itemIndex < itemRatio[i])
					{
						// 処理対象を絞り込み
						if (flagNext)
						{
							_itemRandomIndex = mapDatas.Count + i;
						}
						else
						{
							_itemRandomIndex = (mapDatas.Count - 1) + i;
						}
						_itemRandomCount = i;
						break;
					}
				}
				_itemRandomCountTotal = itemRatio.Length - 1;
			}
			
			// 通常アイテムの出現抑制
			_isItemProbability = true;
			// Marks the stage whose normal items may be stripped: the new stage, or the last stage
			// when that one was replaced.
			if (flagNext)
			{
				_itemProbabilityIndex = this.mapDatas.Count;
			}
			else
			{
				_itemProbabilityIndex = this.mapDatas.Count - 1;
				if(item == string.Empty) {
					// アイテム設定が入力されていない場合は、切替を実施。
					// 入力されているようであれば、そのまま動作させて、切替を実施しない
					_isChangeTypeForItemSetting = true;
				}
			}
		}
		else
		{
			_isItemProbability = false;
		}

		
		// A new path with chain > 0 starts a chain; chain 3 leaves two more stages of the same
		// type to follow.
		if (chain > 0 && flag)
		{
			_chainCount = chain - 1;
			_chainType = type;
			_chainStep = step;
			_chainSpeed = speed_p;
		}
	}
	
	private void SetItemProbability()
	{
		// While the total is non-negative, each call counts both values down. The call where
		// _itemRandomCount is 0 leaves the items alone. Every other call sets each value above 10
		// in the last mapItemDatas entry to 0, changing those arrays in place. With count 1 and
		// total 1, the first call strips, the second keeps, and the third does nothing.
		if (this._isItemProbability)
		{
			// One extra stage is counted when the path was switched and no item string was given.
			if(_isChangeTypeForItemSetting) {
				// ダッシュケアの登録分の補正
				_itemRandomCount++;
				_itemRandomCountTotal++;
			}
			if(_itemRandomCountTotal >= 0) {
				// トライ時以外は、通常アイテムのパターンを削除
				if(_itemRandomCount != 0) {
					int[] items;
					ArrayList itemList = (ArrayList)this.mapItemDatas[this.mapItemDatas.Count - 1];
					for(int i=0; i<itemList.Count; i++) {
						items = (int[])itemList[i];
						for(int j=0; j<items.Length; j++) {
							if(items[j] > 10) {
								items[j] = 0;
							}
						}
					}
				}
				_itemRandomCount--;
				_itemRandomCountTotal--;
			}
		}
	}
}

/// <summary>
/// Four lists filled side by side by the generators above, with one speed per ground entry. All
/// start empty so callers can AddRange right away.
/// </summary>
public class MapDataArray
{
	public List<int>	mapDatas;
	public List<float>	mapSpeedDatas;
	public List<int[]>	mapItemDatas;
	public List<float[]>	mapHurdleDatas;

	public MapDataArray()
	{
		mapDatas = new List<int>();
		mapSpeedDatas = new List<float>();
		mapItemDatas = new List<int[]>();
		mapHurdleDatas = new List<float[]>();
	}
}
