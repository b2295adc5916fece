 using UnityEngine;
 using System;
 using System.Collections.Generic;
 
 /// <summary>
 /// Keplerian orbit and spin model. Every element table below is indexed by the Planet constants,
 /// so each must keep 29 entries in that order; an inserted row shifts every later body.
 /// </summary>
 public class PlanetTransform {

	#region Planet List
	/// <summary>
	/// Ids 0..9 are the major bodies and 10..28 the moons, grouped by parent. They double as
	/// indexes into the element tables and as keys of SateliteNameDict.
	/// </summary>
	public class Planet
	{			
		public const int Mercury = 0;
		public const int Venus = 1;
		public const int Earth = 2;
		public const int Mars = 3;
		public const int Jupiter = 4;
		public const int Saturn = 5;
		public const int Uranus = 6;
		public const int Neptune = 7;
		public const int Lunar = 8;
        public const int Pluto = 9;

		//Moons and other things.
		public const int MarsMoon_1 = 10;
		public const int MarsMoon_2 = 11;
		
		public const int JupiterMoon_1 = 12;
		public const int JupiterMoon_2 = 13;
		public const int JupiterMoon_3 = 14;
		public const int JupiterMoon_4 = 15;
		
		public const int SaturnMoon_1 = 16;
		public const int SaturnMoon_2 = 17;
		public const int SaturnMoon_3 = 18;
		public const int SaturnMoon_4 = 19;
		public const int SaturnMoon_5 = 20;
		public const int SaturnMoon_6 = 21;
		
		
		public const int UranusMoon_1 = 22;
		public const int UranusMoon_2 = 23;
		public const int UranusMoon_3 = 24;
		public const int UranusMoon_4 = 25;
		public const int UranusMoon_5 = 26;
		
		public const int NeptuneMoon_1 = 27;
		public const int PlutoMoon_1 = 28;
	}	
	
	#endregion
	
	#region Planetary Elements   
	
	/// <summary>
	/// Each element X is taken as X0 + dX * d, with d in days from CalcTime and angles in degrees.
	/// For example, Earth's mean anomaly advances 0.9856 degrees a day, about 360 per 365.25 days.
	/// Angles are never wrapped to 0..360, since sind and cosd accept any value. For rows 10 to 28,
	/// dM, di, dw, da and de are 0 and the orbital motion sits in dN, which matches ro in size, so
	/// such a moon turns once per orbit. For the Uranus, Neptune and Pluto moons, ro has the
	/// opposite sign to dN.
	/// </summary>
	static float[] N0 =	new float[] {  
		48.330765f,								// Mercury
		76.679840f,								// Venus
		0.0f,											// earth
		49.559540f,								// Mars
		100.473910f,						// Jupiter
		113.662420f,						// Saturn
		74.01692f,						// Uranus
		131.78423f,						// Neptune
		125.122800f,						// Moon 
        110.30394f,                        // Pluto

		207.78400f,						// Mars_1 (Phobos)
		  24.525000f,						// Mars_2 (Deimos)

		 43.977000f,						// Jupiter 1 (Io)
		219.106000f,						// Jupiter 2 (Europa)
		 63.552000f,						// Jupiter 3 (Ganymede)
		298.848000f,						// Jupiter 4 (Callisto)
		
		173.027000f,						// Saturn 1 (Mimas)
		342.507000f,						// Saturn 2 (Enceladus)
		259.842000f,						// Saturn 3 (Tethys)
		290.415000f,						// Saturn 4 (Dione)
		351.042000f,						// Saturn 5 (Rhea)
		 28.060000f,						// Saturn 6 (Titan)
		
		
		 22.394000f,						// Uranus 1 (Miranda)
		 33.485000f,						// Uranus 2 (Ariel)
	 	 99.771000f,						// Uranus 3 (Umbriel)
		279.771000f,						// Uranus 4 (Titania)
		 326.438000f,						// Uranus 5 (Oberon)

		 177.608f,							//Neptune 1 (Triton)
		 26.928f							// Pluto1 (Charon)
	};
	//---
	static float[] i0 = new float[] {  
		
	  7.004979f,							// Mercury
		 3.394676f,							// Venus
		-0.000015f,						// Earth
		 1.849691f,							// Mars
		 1.304396f,							// Jupiter
		 2.485992f,							// Saturn
		 0.772638f,							// Uranus
		 1.770043f,							// Neptune
		 5.1454f,							// Moon
        17.140013f,                              // Pluto

		 1.075000f,							// Mars_1 (Phobos)
		 1.788000f,							// Mars_2 (Deimos)

		 0.036000f,							//  Jupiter 1 (Io)
		 0.466000f,							// Jupiter 2 (Europa)
		 0.177000f,							// Jupiter 3 (Ganymede)
		 0.192000f,							// Jupiter 4 (Callisto)
		
		 1.574000f,							// Saturn 1 (Mimas)
		 0.003000f,							// Saturn 2 (Enceladus)
		 1.091000f,							//  Saturn 3 (Tethys)
		 0.028000f,							// Saturn 4 (Dione)
		 0.333000f,							//  Saturn 5 (Rhea)
		 0.306000f,							// Saturn 6 (Titan)
		
		
		 0.041000f,							// Uranus 1 (Miranda)
		 0.128000f,							// Uranus 2 (Ariel)
		 0.079000f,							// Uranus 3 (Umbriel)
		 0.068000f,							//Uranus 4 (Titania)
		 4.338000f,							// Uranus 5 (Oberon)
						
		156.865f,							// Neptune 1 (Triton)
		 0.08f								// Pluto 1 (Charon)
		
		};
		//---
	static float[] w0 = new float[] {  
		 29.127030f,						// Mercury
		 54.922626f,						// Venus
		102.937680f,						// Earth
		286.496830f,						// Mars
		274.254580f,						// Jupiter
		338.936460f,						// Saturn
		 96.937350f,						// Uranus
		273.180540f,						// Neptune
		318.0634f,						// Moon
        113.76498f,                          // Pluto

		150.0570f,						// Mars_1 (Phobos)
		260.7290f,						//Mars_2 (Deimos)

		84.1290f,							// Jupiter 1 (Io)
		88.9700f,							// Jupiter 2 (Europa)
		192.4170f,						// Jupiter 3 (Ganymede)
		52.6430f,						// Jupiter 4 (Callisto)
		
		332.4990f,						// Saturn 1 (Mimas)
		0.0760f,							// Saturn 2 (Enceladus)
		45.2020f,						// Saturn 3 (Tethys)
		284.3150f,						// Saturn 4 (Dione)
		241.6190f,						// Saturn 5 (Rhea)
		180.5320f,						// Saturn 6 (Titan)
		
		
		115.3490f,						// Uranus 1 (Miranda)
		84.7090f,							// Uranus 2 (Ariel)
		284.4000f,						// Uranus 3 (Umbriel)
		104.4000f,						// Uranus 4 (Titania)
		68.3120f,							// Uranus 5 (Oberon)
		
		66.1420f,							// Neptune 1 (Triton)
		146.106f							// Pluto1 (Charon)
		};
		//---
	static float[] a0 = new float[] {  
		 0.387099f,							// Mercury
		 0.723336f,							// Venus
		 1.000003f,							// Earth
		 1.523710f,							// Mars
		 5.202887f,							// Jupiter
		 9.536676f,							// Saturn
		19.189163f,							// Uranus
		30.069923f,						// Neptun
		 0.0025974906f,			// Moon 
        39.482117f,                   // Pluto
		
		 0.00006267468f,		// Mars_1 (Phobos)
		 0.000156807f,		// Mars_2 (Deimos)
		
		 0.0028190f,						// Jupiter 1 (Io)
		 0.0044860f,						// Jupiter 2 (Europa)
		 0.0071550f,						// Jupiter 3 (Ganymede)
		 0.0125850f,						// Jupiter 4 (Callisto)

		 0.0012400f,						// Saturn 1 (Mimas)
		 0.0015910f,						// Saturn 2 (Enceladus)
		 0.0019700f,						// Saturn 3 (Tethys)
		 0.0025230f,						// Saturn 4 (Dione)
		 0.0035230f,						// Saturn 5 (Rhea)
		 0.0081680f,						// Saturn 6 (Titan)
		
		 0.0012760f,						// Uranus 1 (Miranda)
		 0.0017780f,						// Uranus 2 (Ariel)
		 0.0029160f,						// Uranus 3 (Umbriel)
		 0.0039000f,						// Uranus 4 (Titania)
		 0.0008683279f,					// Uranus 5 (Oberon)

		  .0023710f,						// Neptune 1 (Triton)
		 0.0001309577f						// Pluto1 (Charon)

		};
		//---
	static float[] e0 = new float[] {  
		0.205636f,							// Mercury
		0.006777f,							// Venus
		0.016711f,							// Earth
		0.093394f,							// Mars
		0.048386f,							// Jupiter
		0.053862f,							// Saturn
		0.047257f,							// Uranus
		0.008590f,							// Neptune
		0.054900f,							// Moon
        0.248827f,                         // Pluto

		 0.015100f,							// Mars_1 (Phobos)
		 0.000200f,							// Mars_2 (Deimos)

		0.004100f,							// Jupiter 1 (Io)
		0.009400f,							// Jupiter 2 (Europa)
		0.001300f,							// Jupiter 3 (Ganymede)
		0.007400f,							// Jupiter 4 (Callisto)
		
		0.019600f,							// Saturn 1 (Mimas)
		0.000000f,							// Saturn 2 (Enceladus)
		0.000100f,							// Saturn 3 (Tethys)
		0.002200f,							// Saturn 4 (Dione)
		0.000200f,							// Saturn 5 (Rhea)
		0.028800f,							// Saturn 6 (Titan)
		
		
		 0.001200f,							// Uranus 1 (Miranda)
		 0.003900f,							// Uranus 2 (Ariel)
		 0.001100f,							// Uranus 3 (Umbriel)
		 0.001400f,							// Uranus 4 (Titania)
		 0.001300f,							// Uranus 5 (Oberon)
		
		 0.000000f,							// Neptune 1 (Triton)
		 0.000200f							// Pluto1 (Charon)
		
		
		};
		//---
	static float[] M0 = new float[] {  
		174.79253f,							// Mercury
		 50.376633f,							// Venus
		357.5269f,							// Earth
		 19.390198f,							// Mars
		 19.667961f,							// Jupiter
		317.35538f,							// Saturn
		142.28383f,							// Uranus
		259.91522f,							// Neptune
		115.3654f,							// Moon
        14.860122f,                            // Pluto
		
		 91.059f,							// Mars_1 (Phobos)
		325.329f,							// Mars_2 (Deimos)
		
		342.021f,							// Jupiter 1 (Io)
		171.016f,							// Jupiter 2 (Europa)
		317.540f,							// Jupiter 3 (Ganymede)
		181.408f,							// Jupiter 4 (Callisto)
		
		 14.848f,							// Saturn 1 (Mimas)
		199.686f,							// Saturn 2 (Enceladus)
		243.367f,							// Saturn 3 (Tethys)
		322.232f,							// Saturn 4 (Dione)
		179.781f,							// Saturn 5 (Rhea)
		163.310f,							// Saturn 6 (Titan)
		
		
		 39.481f,							// Uranus 1 (Miranda)
		 12.469f,							// Uranus 2 (Ariel)
		 24.614f,							// Uranus 3 (Umbriel)
		283.088f,							// Uranus 4 (Titania)
		311.330f,							// Uranus 5 (Oberon)
		
		352.257f,							// Neptune 1 (Triton)
		 131.07f							// Pluto 1 (Charon)
		
		
		};
		//---
	static float[] dN = new float[] {  
		-0.000003430f,					// Mercury
		-0.000007600f,					// Venus
		 0.000000000f,					// Earth
		-0.000008010f,					// Mars
		 0.000005600f,					// Jupiter
		-0.000007900f,					// Saturn
		 0.000001160f,					// Uranus
		-0.000000139f,					// Neptune
		-0.05295381f,				// Moon
        -0.00000032402f,                    // Pluto
		
		1128.8447f,					// Mars_1 (Phobos)
		 285.16187f,					// Mars_2 (Deimos)
		
		 203.48895f,					// Jupiter 1 (Io)
		 101.374725f,					// Jupiter 2 (Europa)
		  50.317608f,					// Jupiter 3 (Ganymede)
		  21.571074f,					// Jupiter 4 (Callisto)
		
		 381.9945f,					// Saturn 1 (Mimas)
		 262.7319f,					// Saturn 2 (Enceladus)
		 190.6979f,					// Saturn 3 (Tethys)
		 131.53493f,					// Saturn 4 (Dione)
		  79.69005f,					// Saturn 5 (Rhea)
		  22.576977f,					// Saturn 6 (Titan)
		
		
		 142.83566f,					// Uranus 1 (Miranda)
		  86.86889f,					// Uranus 2 (Ariel)
		  41.351425f,					// Uranus 3 (Umbriel)
		  26.739489f,					// Uranus 4 (Titania)
		 254.69066f,					// Uranus 5 (Oberon)
		
		  61.257263f,					// Neptune 1 (Triton)
		 56.362522f 					// Pluto 1 (Charon)
		
		};
		//---
	static float[] di = new float[] {  
		-0.000000163f,					// Mercury
		-0.0000000216f,					// Venus
		-0.000000354f,					// Earth
		-0.000000223f,					// Mars
		-0.0000000503f,					// Jupiter
		0.000000053f,					// Saturn
		-0.0000000665f,					// Uranus
		0.00000000968f,					// Neptune
		0f,								// Moon
        0.0000000013191f,                                // Pluto
		
		0f,								// Mars_1 (Phobos)
		0f,								// Mars_2 (Deimos)
		
		0f,								// Jupiter 1 (Io)
		0f,								// Jupiter 2 (Europa)
		0f,								// Jupiter 3 (Ganymede)
		0f,								// Jupiter 4 (Callisto)
		
		0f,								// Saturn 1 (Mimas)
		0f,								// Saturn 2 (Enceladus)
		0f,								// Saturn 3 (Tethys)
		0f,								// Saturn 4 (Dione)
		0f,								// Saturn 5 (Rhea)
		0f,								// Saturn 6 (Titan)
		
		
		0f,								// Uranus 1 (Miranda)
		0f,								// Uranus 2 (Ariel)
		0f,								// Uranus 3 (Umbriel)
		0f,								// Uranus 4 (Titania)
		0f,								// Uranus 5 (Oberon)
		
		0f,								// Neptune 1 (Triton)
		0f								// Pluto 1 (Charon)

		};
		//---
	static float[] dw = new float[] {  
		 0.000007830f,					// Mercury
		 0.000007680f,					// Venus
		 0.000008850f,					// Earth
		 0.000020200f,					// Mars
		 0.000000215f,					// Jupiter
		-0.000003570f,					// Saturn
		 0.000010000f,					// Uranus
		-0.000008690f,					// Neptune
		 0.1643573223f,					// Moon
        -0.000000788353f,                   // Pluto
		
		0f,								// Mars_1 (Phobos)
		0f,								// Mars_2 (Deimos)
		
		0f,								// Jupiter 1 (Io)
		0f,								// Jupiter 2 (Europa)
		0f,								// Jupiter 3 (Ganymede)
		0f,								// Jupiter 4 (Callisto)
		
		0f,								// Saturn 1 (Mimas)
		0f,								// Saturn 2 (Enceladus)
		0f,								// Saturn 3 (Tethys)
		0f,								// Saturn 4 (Dione)
		0f,								// Saturn 5 (Rhea)
		0f,								// Saturn 6 (Titan)
		
		
		0f,								// Uranus 1 (Miranda)
		0f,								// Uranus 2 (Ariel)
		0f,								// Uranus 3 (Umbriel)
		0f,								// Uranus 4 (Titania)
		0f,								// Uranus 5 (Oberon)
		
		0f,								// Neptune 1 (Triton)
		0f								// Pluto 1 (Charon)

		};
		//---
	static float[] da = new float[] {  
		 0.000000000010100f,			// Mercury
		 0.000000000107000f,			// Venus
		 0.000000000154000f,			// Earth
		 0.000000000506000f,			// Mars
		-0.000000003180000f,			// Jupiter
		-0.000000034200000f,			// Saturn
		-0.000000053700000f,			// Uranus
		 0.000000007200000f,			// Neptune
		 0f,							// Moon
        -0.00000000865051f,                 // Pluto
		
		0f,							// Mars_1 (Phobos)
		0f,							// Mars_2 (Deimos)
		
		0f,							// Jupiter 1 (Io)
		0f,							// Jupiter 2 (Europa)
		0f,							// Jupiter 3 (Ganymede)
		0f,							// Jupiter 4 (Callisto)
		
		0f,							// Saturn 1 (Mimas)
		0f,							// Saturn 2 (Enceladus)
		0f,							// Saturn 3 (Tethys)
		0f,							// Saturn 4 (Dione)
		0f,							// Saturn 5 (Rhea)
		0f,							// Saturn 6 (Titan)
		
		
		0f,							// Uranus 1 (Miranda)
		0f,							// Uranus 2 (Ariel)
		0f,							// Uranus 3 (Umbriel)
		0f,							// Uranus 4 (Titania)
		0f,							// Uranus 5 (Oberon)
		
		0f,							// Neptune 1 (Triton)
		0f							// Pluto 1 (Charon)
		
		};
		//---
	static float[] de = new float[] {  
		 0.000000000522f,			// Mercury
		-0.000000001120f,			// Venus
		-0.000000001200f,			// Earth
		 0.000000002160f,			// Mars
		-0.000000003630f,			// Jupiter
		-0.000000014000f,			// Saturn
		-0.000000001200f,			// Uranus
		 0.000000001400f,			// Neptune
		 0f,							// Moon
        0.00000000141547f,                 // Pluto
		
		0f,							// Mars_1 (Phobos)
		0f,							// Mars_2 (Deimos)
		
		0f,							// Jupiter 1 (Io)
		0f,							// Jupiter 2 (Europa)
		0f,							// Jupiter 3 (Ganymede)
		0f,							// Jupiter 4 (Callisto)
		
		0f,							// Saturn 1 (Mimas)
		0f,							// Saturn 2 (Enceladus)
		0f,							// Saturn 3 (Tethys)
		0f,							// Saturn 4 (Dione)
		0f,							// Saturn 5 (Rhea)
		0f,							// Saturn 6 (Titan)
		
		
		0f,							// Uranus 1 (Miranda)
		0f,							// Uranus 2 (Ariel)
		0f,							// Uranus 3 (Umbriel)
		0f,							// Uranus 4 (Titania)
		0f,							// Uranus 5 (Oberon)
		
		0f,							// Neptune 1 (Triton)
		0f							// Pluto 1 (Charon)
		};
	//---
	static float[] dM = new float[] {  
		4.092339f,					// Mercury
		1.60213f,					// Venus
		0.9856091f,						// Earth
		0.5240329f,						// Mars
		0.0830868f,						// Jupiter
		0.0334701f,						// Saturn
		0.0117312f,						// Uranus
		0.00598109f,						// Neptune
		13.064993f,					// Moon
        0.003976685f,					// Pluto
		
		0f,								// Mars_1 (Phobos)
		0f,								// Mars_2 (Deimos)
		
		0f,								// Jupiter 1 (Io)
		0f,								// Jupiter 2 (Europa)
		0f,								// Jupiter 3 (Ganymede)
		0f,								// Jupiter 4 (Callisto)
		
		0f,								// Saturn 1 (Mimas)
		0f,								// Saturn 2 (Enceladus)
		0f,								// Saturn 3 (Tethys)
		0f,								// Saturn 4 (Dione)
		0f,								// Saturn 5 (Rhea)
		0f,								// Saturn 6 (Titan)
		
		
		0f,								// Uranus 1 (Miranda)
		0f,								// Uranus 2 (Ariel)
		0f,								// Uranus 3 (Umbriel)
		0f,								// Uranus 4 (Titania)
		0f,								// Uranus 5 (Oberon)
		
		0f,								// Neptune 1 (Triton)
		0f								// Pluto 1 (Charon)
		};
	//---
	static float[] ra = new float[] {  
		281.010f,						// Mercury
		272.760f,						// Venus
		0.000f,							// Earth
		317.680f,						// Mars
		268.050f,						// Jupiter
		 40.600f,						// Saturn
		257.430f,						// Uranus
		299.360f,						// Neptune
		270.000f,						// Moon
        312.990f,                        // Pluto

		317.680f,						// Mars_1 (Phobos)
		316.650f,						// Mars_2 (Deimos)

		268.050f,						// Jupiter 1 (Io)
		268.080f,						// Jupiter 2 (Europa)
		268.200f,						// Jupiter 3 (Ganymede)
		268.720f,						// Jupiter 4 (Callisto)
		
		 40.660f,						// Saturn 1 (Mimas)
		 40.660f,						// Saturn 2 (Enceladus)
		 40.660f,						// Saturn 3 (Tethys)
		 40.660f,						// Saturn 4 (Dione)
		 40.380f,						// Saturn 5 (Rhea)
		 36.410f,						// Saturn 6 (Titan)
		
		
		257.430f,						// Uranus 1 (Miranda)
		257.430f,						// Uranus 2 (Ariel)
		257.430f,						// Uranus 3 (Umbriel)
		257.430f,						// Uranus 4 (Titania)
		257.430f,						// Uranus 5 (Oberon)
		
		299.360f,						// Neptune 1 (Triton)
		313.020f						// Pluto 1 (Charon)
		
		};
		//---
	static float[] rd = new float[] {  
		 61.420f,						// Mercury
		 67.160f,						// Venus
		 90.000f,						// Earth
		 52.890f,						// Mars
		 64.490f,						// Jupiter
		 83.540f,						// Saturn
		-15.100f,						// Uranus
		 43.460f,						// Neptune
		 66.540f,						// Moon
          6.160f,                        // Pluto   

		 52.900f,						// Mars_1 (Phobos)
		 53.520f,						// Mars_2 (Deimos)

		 64.500f,						// Jupiter 1 (Io)
		 64.510f,						// Jupiter 2 (Europa)
		 64.570f,						// Jupiter 3 (Ganymede)
		 64.830f,						// Jupiter 4 (Callisto)
		
		 83.520f,						// Saturn 1 (Mimas)
		 83.520f,						// Saturn 2 (Enceladus)
		 83.520f,						// Saturn 3 (Tethys)
		 83.520f,						// Saturn 4 (Dione)
		 83.550f,						// Saturn 5 (Rhea)
		 83.940f,						// Saturn 6 (Titan)
		
		
		-15.100f,						// Uranus 1 (Miranda)
		-15.100f,						// Uranus 2 (Ariel)
		-15.100f,						// Uranus 3 (Umbriel)
		-15.100f,						// Uranus 4 (Titania)
		-15.080f,						// Uranus 5 (Oberon)
		
		 41.170f,						// Neptune 1 (Triton)
		 9.090f							// Pluto 1 (Charon)
		
		};
		//---
	static float[] ro = new float[] {  
		-6.140f,							// Mercury
		 1.480f,							// Venus
		-360.990f,							// Earth
		-350.890f,							// Mars
		-870.540f,							// Jupiter
		-810.790f,							// Saturn
		 501.160f,							// Uranus
		-536.310f,							// Neptune
		 -13.180f,							// Moon
          56.360f,                          // Pluto

		1128.8446f,							// Mars_1 (Phobos)
		 285.1619f,							// Mars_2 (Deimos)

		 203.48895f,							// Jupiter 1 (Io)
		 101.374725f,							// Jupiter 2 (Europa)
		  50.317608f,							// Jupiter 3 (Ganymede)
		  21.571072f,							// Jupiter 4 (Callisto)
		
		 381.99457f,							// Saturn 1 (Mimas)
		 262.7319f,							// Saturn 2 (Enceladus)
		 190.6979f,							// Saturn 3 (Tethys)
		 131.53493f,							// Saturn 4 (Dione)
		  79.69005f,							// Saturn 5 (Rhea)
		  22.576977f,							// Saturn 6 (Titan)
		
		
		 -142.83566f,							// Uranus 1 (Miranda)
		  -86.86889f,							// Uranus 2 (Ariel)
		  -41.351433f,							// Uranus 3 (Umbriel)
		  -26.739492f,							// Uranus 4 (Titania)
		 -254.69069f,							// Uranus 5 (Oberon)
		
		  -61.257263f,							// Neptune 1 (Triton)
		  -56.36232f							// Pluto 1 (Charon)

		};
		//---
	static float[] ro0 = new float[] {  
		0f,								// Mercury
		0f,								// Venus
		0f,								// Earth
		0f,								// Mars
		0f,								// Jupiter
		0f,								// Saturn
		0f,								// Uranus
		0f,								// Neptune
		0f,								// Moon
        0f,                              // Pluto

		0f,								// Mars_1 (Phobos)
		0f,								// Mars_2 (Deimos)

		0f,								// Jupiter 1 (Io)
		0f,								// Jupiter 2 (Europa)
		0f,								// Jupiter 3 (Ganymede)
		0f,								// Jupiter 4 (Callisto)
		
		0f,								// Saturn 1 (Mimas)
		0f,								// Saturn 2 (Enceladus)
		0f,								// Saturn 3 (Tethys)
		0f,								// Saturn 4 (Dione)
		0f,								// Saturn 5 (Rhea)
		0f,								// Saturn 6 (Titan)
		
		
		0f,								// Uranus 1 (Miranda)
		0f,								// Uranus 2 (Ariel)
		0f,								// Uranus 3 (Umbriel)
		0f,								// Uranus 4 (Titania)
		0f,								// Uranus 5 (Oberon)
		
		0f,								// Neptune 1 (Triton)
		0f								// Pluto 1 (Charon)

		};
                //---
#endregion

#region Gen Helpers

    static float sind(float angle)
    {
        // Degree wrappers keep every table in degrees.
        return Mathf.Sin(Mathf.Deg2Rad * angle);
    }

    static float cosd(float angle)
    {
        return Mathf.Cos(Mathf.Deg2Rad * angle);
    }

    static float atan2d(float a1, float a2)
    {
        // Result is in degrees, in the range -180..180.
        return Mathf.Rad2Deg * Mathf.Atan2(a1, a2);
    }

    #endregion
    /// <summary>
    /// Maps every Planet id 0..28 to a text id for TextService.TxtById.
    /// </summary>
    public static Dictionary<int, int> SateliteNameDict;

    static PlanetTransform()
    {
        SateliteNameDict = new Dictionary<int, int>()
         {
             { Planet.MarsMoon_1, 132 },
             { Planet.MarsMoon_2, 133 },

             { Planet.JupiterMoon_1, 134 },
             { Planet.JupiterMoon_2, 135 },
             { Planet.JupiterMoon_3, 136 },
             { Planet.JupiterMoon_4, 137 },

             { Planet.SaturnMoon_1, 138 },
             { Planet.SaturnMoon_2, 139 },
             { Planet.SaturnMoon_3, 140 },
             { Planet.SaturnMoon_4, 141 },
             { Planet.SaturnMoon_5, 142 },
             { Planet.SaturnMoon_6, 143 },

             { Planet.UranusMoon_1, 144 },
             { Planet.UranusMoon_2, 145 },
             { Planet.UranusMoon_3, 146 },
             { Planet.UranusMoon_4, 147 },
             { Planet.UranusMoon_5, 148 },

             { Planet.NeptuneMoon_1, 149 },
             { Planet.PlutoMoon_1, 150 },
             { Planet.Lunar, 1},
             { Planet.Mercury, 86},
             { Planet.Venus, 87},
             { Planet.Earth, 88},
             { Planet.Mars, 89},
             { Planet.Jupiter, 90},
             { Planet.Saturn, 91},
             { Planet.Uranus, 92},
             { Planet.Neptune, 93},
             { Planet.Pluto, 94},


         };
    }

    /// <summary>
    /// Returns the moons of a planet, except Lunar, which returns its parent Earth. Mercury, Venus,
    /// every other moon and unknown ids give null, so callers must check. A new array is built on
    /// each call.
    /// </summary>
    public static int[] SateliteByPlanet(int planet)
    {
        switch (planet)
        {
            case Planet.Mercury:
                return null;
            case Planet.Venus:
                return null;

            case Planet.Earth:
                int[] moonArry = { Planet.Lunar };
                return moonArry;
            case Planet.Mars:
                int[] MarsMoonArry = { Planet.MarsMoon_1, Planet.MarsMoon_2 };
                return MarsMoonArry;
            case Planet.Jupiter:
                int[] JupiterMoonArry = { Planet.JupiterMoon_1, Planet.JupiterMoon_2, Planet.JupiterMoon_3, Planet.JupiterMoon_4 };
                return JupiterMoonArry;
            case Planet.Saturn:
                int[] SaturnMoonArry = { Planet.SaturnMoon_1, Planet.SaturnMoon_2, Planet.SaturnMoon_3, Planet.SaturnMoon_4, Planet.SaturnMoon_5, Planet.SaturnMoon_6 };

                return SaturnMoonArry;
            case Planet.Uranus:
                int[] UranusMoonArry = { Planet.UranusMoon_1, Planet.UranusMoon_2, Planet.UranusMoon_3, Planet.UranusMoon_4, Planet.UranusMoon_5 };

                return UranusMoonArry;
            case Planet.Neptune:
                int[] NeptuneMoonArry = { Planet.NeptuneMoon_1 };

                return NeptuneMoonArry;
            case Planet.Pluto:
                int[] PlutoMoonArry = { Planet.PlutoMoon_1 };

                return PlutoMoonArry;
            case Planet.Lunar:
                int[] LunarParentArry = { Planet.Earth };

                return LunarParentArry;

            default:
                return null;
        }
    }

    public static string SateliteName(int planet)
    {
        // The dictionary indexer throws KeyNotFoundException for any id outside 0..28.
        return TextService.TxtById(SateliteNameDict[planet]);
    }






    /// <summary>
    /// Day number with 1.0 at 2000-01-01 00:00: year 2000, month 1, day 1 gives 734000 - 3500 + 30
    /// + 1 - 730530 = 1. The time of day is added as a fraction, so 12:00 adds 0.5. The DateTime is
    /// used as given, with no time-zone conversion.
    /// </summary>
    public static float CalcTime(DateTime time)
    {
        int year = time.Year;
        int month = time.Month;
        int day = time.Day;
        // Every division is on ints and truncates: (month + 9) / 12 is 0 for January and February
        // and 1 otherwise, and the product by 7 is divided by 4 as a whole. Float division here
        // would change every result.
        int f = ((((367 * year) - (7 * (year + ((month + 9) / 12))) / 4) + ((275 * month) / 9)) + day) - 730530;
        float t = (float)time.TimeOfDay.TotalSeconds / 86400.0f;
        return f + t;

    }

    /// <summary>
    /// Returns the position in the units of a0 with the ecliptic normal on Y. The usual ecliptic z
    /// term becomes dY and the y term becomes dZ.
    /// </summary>
    public static Vector3 GetPosition( float d, int planet )
    {
        float N = N0[planet] + dN[planet] * d;
        float i = i0[planet] + di[planet] * d;
        float w = w0[planet] + dw[planet] * d;
        float a = a0[planet] + da[planet] * d;
        float e = e0[planet] + de[planet] * d;
        float M = M0[planet] + dM[planet] * d;
        // The eccentric anomaly E in degrees, from a single step with no iteration. With e = 0 it
        // equals M, so circular orbits are exact.
        float eccentricAnomaly = M + e * Mathf.Rad2Deg * sind( M ) * ( 1f + e * cosd( M ) );
        // Position in the orbital plane with the focus at the origin: x points toward periapsis,
        // and y is scaled by sqrt(1 - e*e).
        float xOrbit = a * ( cosd( eccentricAnomaly ) - e );
        float yOrbit = a * ( Mathf.Sqrt( 1 - e * e ) * sind( eccentricAnomaly ) );

        // true anomaly (angle) v, and distance r
        float v = atan2d( yOrbit, xOrbit );
        // Distance in a0 units; with e = 0 it equals a.
        float r = Mathf.Sqrt( xOrbit * xOrbit + yOrbit * yOrbit );

        // Turns by v + w within the orbit, tilts by i, then turns by the node N.
        float dX = r * ( cosd( N ) * cosd( v + w ) - sind( N ) * sind( v + w ) * cosd( i ) );
        float dY = r * ( sind( v + w ) * sind( i ) );
        float dZ = r * ( sind( N ) * cosd( v + w ) + cosd( N ) * sind( v + w ) * cosd( i ) );

        return new Vector3( dX, dY, dZ );
    }

    /// <summary>
    /// Spin and axial tilt for day d. ro is in degrees per day (Earth -360.99, about one turn per
    /// sidereal day), and ro0 is a phase offset, 0 for every body.
    /// </summary>
    public static Quaternion GetRotation( float d, int planet, Vector3 up )
    {
        float rotationAngle = ro[planet] * d + ro0[planet];
        Quaternion planetRotY = Quaternion.AngleAxis( rotationAngle, up );

        // The pole directions in ra and rd are equatorial; this angle converts them to ecliptic
        // axes.
        float rotateForward = 23.44f; // obliquity of the ecliptic
        
        // Unit pole vector in ecliptic axes, with Y and Z swapped to match GetPosition. Earth (ra
        // 0, rd 90) gives (0, 0.917, 0.398), which is 23.44 degrees from Y toward Z.
        float x = cosd( ra[planet] ) * cosd( rd[planet] );
        float y = sind( rd[planet] ) * cosd( rotateForward ) - sind( ra[planet] ) * cosd( rd[planet] ) * sind( rotateForward );
        float z = sind( ra[planet] ) * cosd( rd[planet] ) * cosd( rotateForward ) + sind( rd[planet] ) * sind( rotateForward );

        // The pole vector assumes Y is the ecliptic normal; an up other than Vector3.up tilts from
        // that up to this same fixed vector.
        Quaternion rotate = Quaternion.FromToRotation( up, new Vector3( x, y, z ) );
        // The spin about up is applied first and the tilt second, so the body turns about its own
        // pole. Swapping the order would spin it about the untilted up.
        return rotate * planetRotY;
    }
}
