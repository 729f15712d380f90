/*
 * Parses one pipe-delimited map block record into speed, group, type, item rates and raw ground,
 * coin and hurdle strings, then expands those strings into number arrays on demand. Coin expansion
 * also picks an item slot by weighted random draw and zeroes the other item cells, keeping its
 * choice in static fields shared across instances and calls.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class MapDataBlock
{
	/*========================================================================================================
	 * 	멤버 변수
	========================================================================================================*/
	public int speed;
	public string groupStr="A";
	public string type="A";
	private int[] itemRateArr;

	public string groundStr=string.Empty;
	public string coinStr=string.Empty;
	public string hurdleStr=string.Empty;


	/*========================================================================================================
	 * 	초기화
	========================================================================================================*/
	public MapDataBlock(string dataStr)
	{
		// Fields 3 and 4 are skipped, and at least nine fields are needed or the indexing throws.
		string[] dataArr=dataStr.Split("|"[0]);

		speed=int.Parse(dataArr[0]);

		groupStr=dataArr[1];

		type=dataArr[2];

		if(dataArr[5]!=string.Empty) {
			// Underscore-separated percentage weights, one per item cell in the coin data.
			itemRateArr=dataArr[5].Split("_"[0]).Select(s=>int.Parse(s)).ToArray();
		}

		groundStr=dataArr[6];
		coinStr=dataArr[7];
		hurdleStr=dataArr[8];
	}



	/*========================================================================================================
	 * 	함수
	========================================================================================================*/
	public static int selectedIdx=-1;

	public int[] getGroundArray()
	{
		return groundStr.Split(","[0]).Select(s=>int.Parse(s)).ToArray();
	}




	public static int selectedLeng=0;
	public List<int[]> getCoinArray()
	{
		List<int[]> returnArray=new List<int[]>();
		// '@' separates coin steps, and each step is a comma list of ints.
		string[] coinStepArr=coinStr.Split("@"[0]);
		foreach(string s in coinStepArr) {
			returnArray.Add(s.Split(","[0]).Select(x=>int.Parse(x)).ToArray());
		}

		/*
		 아이템은 계산을 해서 결정한다.
		 */
		if(itemRateArr!=null && itemRateArr.Length>0) {
			selectedIdx=-1;
			selectedLeng=itemRateArr.Length;

			// Draws 0–99 and subtracts the weights in order, and the first index that drives it
			// negative wins: with rates 30_50 and a draw of 45, 45-30=15, then 15-50=-35, so index
			// 1; if the weights sum below 100, none may win and selectedIdx stays -1.
			int resultInt=UnityEngine.Random.Range(0,100);
			for(int i=0;i<itemRateArr.Length;i++) {
				resultInt-=itemRateArr[i];

				if(resultInt<0) {
					selectedIdx=i;
					break;
				}
			}
		}

		if(selectedLeng>=1) {
			foreach(int[] arr in returnArray) {
				for(int i=0,maxFor=arr.Length;i<maxFor;i++) {
					// Values above 10 mark item cells; each consumes one slot, and only the cell
					// reached when selectedIdx is 0 keeps its value.
					if(arr[i]>10) {
						if(selectedIdx!=0) {
							arr[i]=0;
						}
						selectedIdx--;
						selectedLeng--;
					}
				}
			}
		}

		return returnArray;
	}

	[System.NonSerialized]private List<float[]> _tmpReturnGethurdleArray;[System.NonSerialized]private string _tmpStr;
	public List<float[]> gethurdleArray()
	{
		_tmpReturnGethurdleArray=new List<float[]>();

		// Hurdles are comma-separated, each an underscore list of floats.
		string[] hurdleDataArr=hurdleStr.Split(","[0]);
		foreach(string s in hurdleDataArr) {
			_tmpReturnGethurdleArray.Add(s.Split("_"[0]).Select(x=>float.Parse(x)).ToArray());
		}
		return _tmpReturnGethurdleArray;
	}
}
