/*
 * Adds fractal Perlin noise onto a height matrix and can also write the positive and negative
 * parts of that noise into cliff and sediment matrices. Both NoiseIteration overloads count
 * octaves the same way: they keep halving size until it drops below 1, so size 8 gives 4 octaves.
 * Each octave is blended into a running value that starts at 0.5. The result is clamped to 0..1,
 * shifted down by 1-uplift, scaled, and then divided by maxHeight before it is added.
 */
using UnityEngine;
using System;

namespace ErosionBrushPlugin
{
	/// <summary>
	/// Noise class calculates the fractal noise
	/// </summary>
	public class Noise  
	{
		/// <summary>
		/// Reads and writes Unity's global Random seed, which every other user of
		/// UnityEngine.Random shares.
		/// </summary>
		public static int seed
		{
			get {return UnityEngine.Random.seed;}
			set {UnityEngine.Random.seed = value;}
		}
		
		public static void NoiseIteration (Matrix heightsMatrix, Matrix cliffMatrix, Matrix sedimentsMatrix, float size, float amount, float uplift, float maxHeight)
		{
			Coord min = heightsMatrix.rect.Min;
			Coord max = heightsMatrix.rect.Max;
			
			for (int x=min.x; x<max.x; x++)
			{
				for (int z = min.z; z<max.z; z++)
				{
					float noise = Noise.Fractal (x,z,size);
					// With uplift 0.5 the 0..1 noise becomes -0.5..0.5 times amount, and with
					// uplift 1 it is never negative.
					noise = (noise - (1-uplift))*amount;
					heightsMatrix[x,z] += noise/maxHeight;
					if (cliffMatrix != null)
					{
						float cliff = Mathf.Max (0,noise);
						cliffMatrix[x,z] = cliff*0.1f;
					}
					if (sedimentsMatrix!=null) 
					{					
						float sediments = Mathf.Max (0,-noise);
						sedimentsMatrix[x,z] = sediments*0.1f;
					}
				}
			}
		}

		public static void NoiseIteration (Matrix heightMatrix, Matrix cliffMatrix, Matrix sedimentsMatrix, float size, float intensity=1, float detail=0.5f, Vector2 offset=new Vector2(), int seed=12345, float uplift=0.5f, float maxHeight=500)
		{		
			// Integer scale for the sampling coordinates: a 512-wide rect gives 8.
			int heightFactor = (int) (4096/heightMatrix.rect.size.x);
			// Folds the seed into the sampling offset so that different seeds read different areas
			// of the noise.
			int offsetX = ((int)offset.x + seed*7 ) % 77777;
			int offsetZ = ((int)offset.y + seed*3) % 73333;
			
			
			int iterations = 1;
			float val = size;
			for (int i=0; i<100; i++)
			{
				val/=2;
				if (val < 1)	
				{
					break;
				}
				iterations++;
			}
			
			Coord min = heightMatrix.rect.Min;
			Coord max = heightMatrix.rect.Max;
		
			for (int x=min.x; x<max.x; x++)
			{
				for (int z = min.z; z<max.z; z++)
				{
					float cliff = 0.5f;
					float octaveSize = size*10;
					float div = 1;		
					for (int o=0; o<iterations; o++)
					{
						// Extra per-octave shifts of 1000*(o+1) in x and 100*o in z make each
						// octave sample a different area.
						float perlinNoise = Mathf.PerlinNoise ( (x+offsetX + 1000*(o+1))*heightFactor / (octaveSize+1), (z+offsetZ + 100*o)* heightFactor / (octaveSize+1));
						// div shrinks by detail each octave, so finer octaves pull the value less
						// far from 0.5.
						perlinNoise = (perlinNoise-0.5f)*div + 0.5f;
						// Overlay-style blend: noise above 0.5 pushes cliff toward 1 and noise
						// below pushes it toward 0, while exactly 0.5 leaves cliff unchanged.
						if (perlinNoise>0.5f) cliff = 1 - (2*(1-cliff)*(1-perlinNoise));
						else cliff = (2*perlinNoise*cliff);
						
						octaveSize*=0.5f;
						div*=detail;				
					}				
					// Clamped because Mathf.PerlinNoise can return values slightly outside 0..1.
					if (cliff<0) cliff = 0;
					if (cliff>1) cliff = 1;
					float noise = (cliff - (1-uplift))*intensity;
					heightMatrix[x,z] += noise/maxHeight;
					if (cliffMatrix != null)
					{
						cliffMatrix[x,z] = noise > 0 ? noise*0.1f : 0;
					}
					if (sedimentsMatrix != null)
					{					
						sedimentsMatrix[x,z] =noise < 0 ? -noise*0.1f : 0;
					}
				}
			}
		}	

		
		/// <summary>
		/// Samples the raw x and z with no seed or offset, so the same arguments always give the
		/// same value.
		/// </summary>
		public static float Fractal (int x, int z, float size, float detail=0.5f)
		{
			
			float cliff = 0.5f;
			float octaveSize = size;
			float div = 1;
			
			int iterations = 1;
			float val = size;
			for (int i=0; i<100; i++)
			{
				val/=2;
				if (val < 1)	
				{
					break;
				}
				iterations++;
			}
			
			
			octaveSize = size;				
			for (int o=0; o<iterations; o++)
			{
				float noise = Mathf.PerlinNoise (x / (octaveSize+1), z / (octaveSize+1));
				noise = (noise-0.5f)*div + 0.5f;
				if (noise>0.5f) cliff = 1 - (2*(1-cliff)*(1-noise)); 
				else cliff = (2*noise*cliff);
				
				octaveSize*=0.5f;
				div*=detail;
			}
			
			
			if (cliff<0) cliff = 0;
			if (cliff>1) cliff = 1;
			return (cliff);
		}
		

	}
	
	
}
