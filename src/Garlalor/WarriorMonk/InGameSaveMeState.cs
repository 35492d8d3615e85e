/*
 * Shows the save-me offer with its price and two ranking figures. The first figure places this
 * round's distance on a normal curve with mean 3500 and spread 3000. The second is a distance gap
 * to 200000 with a little random jitter, clamped at zero.
 */
using UnityEngine;
using Garlalor.Utils;
using System;

namespace Garlalor.WarriorMonk 
{
	public class InGameSaveMeState : IState 
	{
		const double AverageDistance = 3500;
		const double Sigma = 3000;
		
		private InGame _game;
		
		public InGameSaveMeState(InGame game) 
		{
			_game = game; 
		}
		
		public void OnEnter() 
		{ 
			_game.UI.SaveMeView.gameObject.SetActive(true);
			_game.UI.SaveMeView.Price = _game.Player.Model.GetCurrentSaveMePrice();
			// Example: distance 5000 gives roughly 195000 plus up to 1000 either way; integer
			// Random.Range excludes 1000.
			_game.UI.SaveMeView.SetRankingInfo(CalculatePercentageThatPlayerBeats(), Mathf.Max(0, 200000 + UnityEngine.Random.Range(-1000, 1000) - _game.Player.Model.DistanceThisRound));
		}
		
		public void OnExit() 
		{ 
			_game.UI.SaveMeView.gameObject.SetActive(false);
		}
		
		public void OnUpdate() 
		{
		}
		
		private double CalculatePercentageThatPlayerBeats() 
		{
			// Distance is scaled by saves plus one. For example, 2000 with one save gives 4000, so
			// x is 500/3000, about 0.17, and Phi is about 0.57.
			double totalDistance = _game.Player.Model.DistanceThisRound * (_game.Player.Model.SavedCountThisRound + 1);
			double x = (totalDistance - AverageDistance) / Sigma;
			return Phi(x);
		}
		
		public static double Phi(double x)
	    {
	        // constants
	        double a1 =  0.254829592;
	        double a2 = -0.284496736;
	        double a3 =  1.421413741;
	        double a4 = -1.453152027;
	        double a5 =  1.061405429;
	        double p  =  0.3275911;
	
	        // Save the sign of x
	        int sign = 1;
	        if (x < 0)
	        {
	            sign = -1;
            }
	        x = Math.Abs(x)/Math.Sqrt(2.0);
    
	        // A&S formula 7.1.26
	        double t = 1.0/(1.0 + p*x);
	        double y = 1.0 - (((((a5*t + a4)*t) + a3)*t + a2)*t + a1)*t*Math.Exp(-x*x);
    
	        // The result lies between 0 and 1. At x = 0 the polynomial sums to nearly 1, so y is
	        // about 0 and the result is 0.5.
	        return 0.5*(1.0 + sign*y);
	    }
		
	}
}
