/*
 * Returns n distinct random values from 0 to max-1, in draw order, by removing each pick from a
 * shrinking list; n should not exceed max.
 */
using UnityEngine;

public class RandomSequencedIndex : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public int[] RandomSeqIndices(int max, int n){

		int[] arr = new int[max];
		for(int i=0; i<max; i++){
			arr[i] = i;
		}

		int[] result = new int[n];
		for(int j = 0;j < n;j++){
			int index = Random.Range(0, max-j);
			result[j] = arr[index];
			for(int i = index;i < max - j -1;i ++){
				arr[i] = arr[i+1];
			}
		}
		return result;
	}

}
