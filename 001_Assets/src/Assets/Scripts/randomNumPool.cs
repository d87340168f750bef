/*
 * Pre-draws tables of random values so callers read arrays instead of calling Random each time.
 * InitializeRandomPool fills an 80-entry bool table and eighteen int tables, one for each span
 * 1..2 through 1..19; it must run before any getter, or the getters index null arrays. Each table
 * has its own cursor that moves forward on every read and wraps to 0, so a table's sequence
 * repeats every 80 reads. GetRandomRange and GetRandomNormalized share the int tables and cursors,
 * so calls to one move the other's sequence for the same span.
 */
using UnityEngine;

public class randomNumPool : MonoBehaviour {
	
	/// <summary>
	/// Length of every table; each cursor wraps after index poolAmount-1.
	/// </summary>
	private int	poolAmount = 80;
	
	private int	numberRange;
	private int	theAnswer;
	/// <summary>
	/// theAnswer and theFloat keep the last result and are returned unchanged when a span is not
	/// handled.
	/// </summary>
	private float	theFloat;
	
	private bool[]	randomBool;
	private int	randomBoolIndex;
	
	
	/// <summary>
	/// The cursor for each table is advanced by both GetRandomRange and GetRandomNormalized.
	/// </summary>
	private int[]	random1to2Pool;
	private int	random1to2Index;
	private int[]	random1to3Pool;
	private int	random1to3Index;
	private int[]	random1to4Pool;
	private int	random1to4Index;
	private int[]	random1to5Pool;
	private int	random1to5Index;
	private int[]	random1to6Pool;
	private int	random1to6Index;
	private int[]	random1to7Pool;
	private int	random1to7Index;
	private int[]	random1to8Pool;
	private int	random1to8Index;
	private int[]	random1to9Pool;
	private int	random1to9Index;
	private int[]	random1to10Pool;
	private int	random1to10Index;
	private int[]	random1to11Pool;
	private int	random1to11Index;
	private int[]	random1to12Pool;
	private int	random1to12Index;
	private int[]	random1to13Pool;
	private int	random1to13Index;
	private int[]	random1to14Pool;
	private int	random1to14Index;
	private int[]	random1to15Pool;
	private int	random1to15Index;
	private int[]	random1to16Pool;
	private int	random1to16Index;
	private int[]	random1to17Pool;
	private int	random1to17Index;
	private int[]	random1to18Pool;
	private int	random1to18Index;
	private int[]	random1to19Pool;
	private int	random1to19Index;
	
	public void InitializeRandomPool(){
		randomBool = new bool[poolAmount];
		for(int i=0; i < poolAmount; i++){
			// Integer Random.Range excludes its upper bound, so (0, 2) gives 0 or 1 and each entry
			// is true with even odds.
			if(Random.Range(0, 2)==1){
				randomBool[i] = true;
			}
			else{
				randomBool[i] = false;				
			}
		}		
		
		
		// Table n draws Random.Range(1, n+1), giving 1 to n inclusive; for example the 1..6 table
		// holds only 1 through 6.
		random1to2Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to2Pool[i] = Random.Range(1, 3);
		}
		random1to3Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to3Pool[i] = Random.Range(1, 4);
		}
		random1to4Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to4Pool[i] = Random.Range(1, 5);
		}
		random1to5Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to5Pool[i] = Random.Range(1, 6);
		}
		random1to6Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to6Pool[i] = Random.Range(1, 7);
		}
		random1to7Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to7Pool[i] = Random.Range(1, 8);
		}
		random1to8Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to8Pool[i] = Random.Range(1, 9);
		}
		random1to9Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to9Pool[i] = Random.Range(1, 10);
		}
		random1to10Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to10Pool[i] = Random.Range(1, 11);
		}
		random1to11Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to11Pool[i] = Random.Range(1, 12);
		}
		random1to12Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to12Pool[i] = Random.Range(1, 13);
		}
		random1to13Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to13Pool[i] = Random.Range(1, 14);
		}
		random1to14Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to14Pool[i] = Random.Range(1, 15);
		}
		random1to15Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to15Pool[i] = Random.Range(1, 16);
		}
		random1to16Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to16Pool[i] = Random.Range(1, 17);
		}
		random1to17Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to17Pool[i] = Random.Range(1, 18);
		}
		random1to18Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to18Pool[i] = Random.Range(1, 19);
		}
		random1to19Pool = new int[poolAmount];
		for(int i=0; i < poolAmount; i++){
			random1to19Pool[i] = Random.Range(1, 20);
		}
	}

	/// <summary>
	/// Returns the entry at the cursor, then moves the cursor on; at the last slot it returns entry
	/// 79 and resets to 0, so all 80 entries are read in turn.
	/// </summary>
	public bool GetRandomBool(){
		if(randomBoolIndex == poolAmount-1){
			randomBoolIndex = 0;
			return randomBool[poolAmount-1];
		}
		else{
			randomBoolIndex++;
			return randomBool[randomBoolIndex-1];
		}
	}
	
	
	/// <summary>
	/// Maps an inclusive range onto the table whose span equals its width, shifted by fromValue -
	/// 1; widths 1 to 19 are handled, and width 1 needs no draw.
	/// </summary>
	public int GetRandomRange(int fromValue, int toValue){
		// Inclusive width; for example GetRandomRange(0, 4) gives 5 and uses the 1..5 table.
		numberRange = toValue - fromValue + 1;
		switch(numberRange){
			case 1: {
				theAnswer = fromValue;
				break;
			}
			case 2: {
				// Table value 1 maps to fromValue and the largest value to toValue; for example
				// (3, 4) with a drawn 2 returns 3 - 1 + 2 = 4.
				theAnswer = fromValue - 1 + random1to2Pool[random1to2Index];
				// The cursor advances after the read and wraps after the last slot, as in
				// GetRandomBool.
				if(random1to2Index == poolAmount -1){
					random1to2Index = 0;
				}
				else{
					random1to2Index ++;
				}
				break;
			}
			case 3: {
				theAnswer = fromValue - 1 + random1to3Pool[random1to3Index];
				if(random1to3Index == poolAmount -1){
					random1to3Index = 0;
				}
				else{
					random1to3Index ++;
				}
				break;
			}
			case 4: {
				theAnswer = fromValue - 1 + random1to4Pool[random1to4Index];
				if(random1to4Index == poolAmount -1){
					random1to4Index = 0;
				}
				else{
					random1to4Index ++;
				}
				break;
			}
			case 5: {
				theAnswer = fromValue - 1 + random1to5Pool[random1to5Index];
				if(random1to5Index == poolAmount -1){
					random1to5Index = 0;
				}
				else{
					random1to5Index ++;
				}
				break;
			}
			case 6: {
				theAnswer = fromValue - 1 + random1to6Pool[random1to6Index];
				if(random1to6Index == poolAmount -1){
					random1to6Index = 0;
				}
				else{
					random1to6Index ++;
				}
				break;
			}
			case 7: {
				theAnswer = fromValue - 1 + random1to7Pool[random1to7Index];
				if(random1to7Index == poolAmount -1){
					random1to7Index = 0;
				}
				else{
					random1to7Index ++;
				}
				break;
			}
			case 8: {
				theAnswer = fromValue - 1 + random1to8Pool[random1to8Index];
				if(random1to8Index == poolAmount -1){
					random1to8Index = 0;
				}
				else{
					random1to8Index ++;
				}
				break;
			}
			case 9: {
				theAnswer = fromValue - 1 + random1to9Pool[random1to9Index];
				if(random1to9Index == poolAmount -1){
					random1to9Index = 0;
				}
				else{
					random1to9Index ++;
				}
				break;
			}
			case 10: {
				theAnswer = fromValue - 1 + random1to10Pool[random1to10Index];
				if(random1to10Index == poolAmount -1){
					random1to10Index = 0;
				}
				else{
					random1to10Index ++;
				}
				break;
			}
			case 11: {
				theAnswer = fromValue - 1 + random1to11Pool[random1to11Index];
				if(random1to11Index == poolAmount -1){
					random1to11Index = 0;
				}
				else{
					random1to11Index ++;
				}
				break;
			}
			case 12: {
				theAnswer = fromValue - 1 + random1to12Pool[random1to12Index];
				if(random1to12Index == poolAmount -1){
					random1to12Index = 0;
				}
				else{
					random1to12Index ++;
				}
				break;
			}
			case 13: {
				theAnswer = fromValue - 1 + random1to13Pool[random1to13Index];
				if(random1to13Index == poolAmount -1){
					random1to13Index = 0;
				}
				else{
					random1to13Index ++;
				}
				break;
			}
			case 14: {
				theAnswer = fromValue - 1 + random1to14Pool[random1to14Index];
				if(random1to14Index == poolAmount -1){
					random1to14Index = 0;
				}
				else{
					random1to14Index ++;
				}
				break;
			}
			case 15: {
				theAnswer = fromValue - 1 + random1to15Pool[random1to15Index];
				if(random1to15Index == poolAmount -1){
					random1to15Index = 0;
				}
				else{
					random1to15Index ++;
				}
				break;
			}
			case 16: {
				theAnswer = fromValue - 1 + random1to16Pool[random1to16Index];
				if(random1to16Index == poolAmount -1){
					random1to16Index = 0;
				}
				else{
					random1to16Index ++;
				}
				break;
			}
			case 17: {
				theAnswer = fromValue - 1 + random1to17Pool[random1to17Index];
				if(random1to17Index == poolAmount -1){
					random1to17Index = 0;
				}
				else{
					random1to17Index ++;
				}
				break;
			}
			case 18: {
				theAnswer = fromValue - 1 + random1to18Pool[random1to18Index];
				if(random1to18Index == poolAmount -1){
					random1to18Index = 0;
				}
				else{
					random1to18Index ++;
				}
				break;
			}
			case 19: {
				theAnswer = fromValue - 1 + random1to19Pool[random1to19Index];
				if(random1to19Index == poolAmount -1){
					random1to19Index = 0;
				}
				else{
					random1to19Index ++;
				}
				break;
			}
			// Widths above 19, and zero or negative widths when toValue < fromValue, leave
			// theAnswer holding the previous call's result.
			default: {
				break;
			}
		}		
		
		return theAnswer;
	}
	
	/// <summary>
	/// Returns a multiple of 0.1 between fromValue and toValue by scaling both to tenths and
	/// reusing the int tables; toValue defaults to 1.
	/// </summary>
	public float GetRandomNormalized(float fromValue, float toValue=1f){
		// for example fromValue is 0.7, toValue is  1.5 we need to return a random 0.7f, 0.8f,..., 1.5f
		fromValue *= 10f;
		toValue *= 10f;
		// Width in tenths: 0.7 and 1.5 become 7 and 15, giving 9 and the 1..9 table.
		numberRange = (int) (toValue - fromValue + 1f);
		switch(numberRange){
			case 1: {
				theFloat = fromValue;
				break;
			}
			case 2: {
				// With width 9 and fromValue 7, a drawn 4 gives 7 - 1 + 4 = 10 tenths, returned as
				// 1.0.
				theFloat = fromValue - 1 + random1to2Pool[random1to2Index];
				if(random1to2Index == poolAmount -1){
					random1to2Index = 0;
				}
				else{
					random1to2Index ++;
				}
				break;
			}
			case 3: {
				theFloat = fromValue - 1 + random1to3Pool[random1to3Index];
				if(random1to3Index == poolAmount -1){
					random1to3Index = 0;
				}
				else{
					random1to3Index ++;
				}
				break;
			}
			case 4: {
				theFloat = fromValue - 1 + random1to4Pool[random1to4Index];
				if(random1to4Index == poolAmount -1){
					random1to4Index = 0;
				}
				else{
					random1to4Index ++;
				}
				break;
			}
			case 5: {
				theFloat = fromValue - 1 + random1to5Pool[random1to5Index];
				if(random1to5Index == poolAmount -1){
					random1to5Index = 0;
				}
				else{
					random1to5Index ++;
				}
				break;
			}
			case 6: {
				theFloat = fromValue - 1 + random1to6Pool[random1to6Index];
				if(random1to6Index == poolAmount -1){
					random1to6Index = 0;
				}
				else{
					random1to6Index ++;
				}
				break;
			}
			case 7: {
				theFloat = fromValue - 1 + random1to7Pool[random1to7Index];
				if(random1to7Index == poolAmount -1){
					random1to7Index = 0;
				}
				else{
					random1to7Index ++;
				}
				break;
			}
			case 8: {
				theFloat = fromValue - 1 + random1to8Pool[random1to8Index];
				if(random1to8Index == poolAmount -1){
					random1to8Index = 0;
				}
				else{
					random1to8Index ++;
				}
				break;
			}
			case 9: {
				theFloat = fromValue - 1 + random1to9Pool[random1to9Index];
				if(random1to9Index == poolAmount -1){
					random1to9Index = 0;
				}
				else{
					random1to9Index ++;
				}
				break;
			}
			case 10: {
				theFloat = fromValue - 1 + random1to10Pool[random1to10Index];
				if(random1to10Index == poolAmount -1){
					random1to10Index = 0;
				}
				else{
					random1to10Index ++;
				}
				break;
			}
			case 11: {
				theFloat = fromValue - 1 + random1to11Pool[random1to11Index];
				if(random1to11Index == poolAmount -1){
					random1to11Index = 0;
				}
				else{
					random1to11Index ++;
				}
				break;
			}
			case 12: {
				theFloat = fromValue - 1 + random1to12Pool[random1to12Index];
				if(random1to12Index == poolAmount -1){
					random1to12Index = 0;
				}
				else{
					random1to12Index ++;
				}
				break;
			}
			case 13: {
				theFloat = fromValue - 1 + random1to13Pool[random1to13Index];
				if(random1to13Index == poolAmount -1){
					random1to13Index = 0;
				}
				else{
					random1to13Index ++;
				}
				break;
			}
			// Only widths up to 13 tenths are handled here; any other width returns the previous
			// call's result again.
			default: {
				break;
			}
		}		
		
		// Converts tenths back; for width 1 theFloat is fromValue in tenths, so the input value
		// itself comes back.
		return theFloat * 0.1f;
	}
}
