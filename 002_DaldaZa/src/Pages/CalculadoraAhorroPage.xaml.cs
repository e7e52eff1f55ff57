/*
 * Estimates one month of interest on a deposit entered on a Xamarin.Forms page. Typing an amount
 * fills the rate field from a tier table chosen by the currency picker's index. The button then
 * validates the amount, checks it against that currency's range and computes the earnings from
 * whatever the rate field holds. Changing the picker clears all three fields, so a rate from one
 * currency's table is never paired with the other currency.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaldaZa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalculadoraAhorroPage : ContentPage
    {
        public CalculadoraAhorroPage()
        {
            InitializeComponent();
        }
        private async void Btn_Calcular_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(txtMontoDep.Text))
            {
                await DisplayAlert("Advertencia", "debes ingresar un monto ", "Ok");
                return;
            }

            // Only digits that parse pass this check, so a decimal point, a sign or an over-long
            // amount is rejected. The amount is therefore always a whole number by the time it
            // is parsed.
            if (!txtMontoDep.Text.ToCharArray().All(Char.IsNumber) || !decimal.TryParse(txtMontoDep.Text, out _))
            {
                await DisplayAlert("Advertencia", "El monto debe solo contener numeros ", "Ok");
                return;
            }

            CultureInfo enUS = new CultureInfo("en-US");


            // A value of "0" passes the digit check, so this is where zero is rejected.
            if (string.IsNullOrEmpty(txtMontoDep.Text) || Decimal.Parse(txtMontoDep.Text) <= 0)
            {
                await DisplayAlert("Advertencia", "El monto debe ser mayor a 0 ", "Ok");
                return;
            }


            // Index 0 and index 1 differ only in the allowed range and the result's currency
            // symbol. With no selection (index -1), neither branch runs and no result is shown.
            if (pkMoneda.SelectedIndex == 0)
            {

                if (decimal.Parse(txtMontoDep.Text) < 25000 || decimal.Parse(txtMontoDep.Text) > 500000)
                {
                    await DisplayAlert("Advertencia", "La cantidad debe estar en rango de 25000....500000 ", "Ok");
                    return;
                }



                string txt_NuevaTasaMensual = txt_TasaInteres.Text;
                string txt_NuevoMonto = txtMontoDep.Text;

                // The rate is parsed with en-US so that tier values such as "3.5" read the period
                // as a decimal point whatever the device culture.
                decimal NuevaTasaMensual = Decimal.Parse(txt_NuevaTasaMensual, enUS) / 100;
                decimal NuevoMonto = Decimal.Parse(txt_NuevoMonto, enUS);


                // Dividing by 360 and multiplying by 30 is one twelfth of the rate. For 50000 at
                // "6": 0.06 / 360 * 30 = 0.005, times 50000 gives 250, shown as " L 250.00".
                var tasadiaria = NuevaTasaMensual / 360 * 30;

                decimal Ganancia = tasadiaria * NuevoMonto;

                txtResultado.Text = string.Format(" L {0:N}", Ganancia);

            }
            if (pkMoneda.SelectedIndex == 1)
            {
                if (decimal.Parse(txtMontoDep.Text) < 5000 || decimal.Parse(txtMontoDep.Text) > 40000)
                {
                    await DisplayAlert("Advertencia", "La cantidad debe estar en rango de 5000....40000 ", "Ok");
                    return;
                }
                string txt_NuevaTasaMensual = txt_TasaInteres.Text;
                string txt_NuevoMonto = txtMontoDep.Text;

                decimal NuevaTasaMensual = Decimal.Parse(txt_NuevaTasaMensual, enUS) / 100;
                decimal NuevoMonto = Decimal.Parse(txt_NuevoMonto, enUS);


                // For 12000 with rate "3": 0.03 / 360 * 30 = 0.0025, so the earnings are 30.
                var tasadiaria = NuevaTasaMensual / 360 * 30;

                decimal Ganancia = tasadiaria * NuevoMonto;

                txtResultado.Text = string.Format(" $ {0:N}", Ganancia);

            }

        }

        private void txtMontoDep_TextChanged(object sender, TextChangedEventArgs e)
        {
            // All on an empty string returns true, so empty text is not rejected here and falls
            // through to the else branch, which clears the rate.
            if (!txtMontoDep.Text.ToCharArray().All(Char.IsNumber) || txtMontoDep.Text != "" && !decimal.TryParse(txtMontoDep.Text, out _))
            {
                return;
            }
            if (!string.IsNullOrEmpty(txtMontoDep.Text))
            {
                if (pkMoneda.SelectedIndex == 0)
                {

                    // Only whole numbers reach these comparisons, so the .01 lower bounds leave no
                    // gap between tiers. For example, 150000 falls in the second tier and sets
                    // "7". An amount outside every tier leaves the rate field as it was.
                    if (decimal.Parse(txtMontoDep.Text) >= 25000 && decimal.Parse(txtMontoDep.Text) <= 100000)
                    {
                        txt_TasaInteres.Text = "6";
                        return;

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 100000.01m && decimal.Parse(txtMontoDep.Text) <= 200000)
                    {
                        txt_TasaInteres.Text = "7";

                        return;

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 200000.01m && decimal.Parse(txtMontoDep.Text) <= 300000)
                    {
                        txt_TasaInteres.Text = "8";
                        return;

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 300000.01m && decimal.Parse(txtMontoDep.Text) <= 500000)
                    {
                        txt_TasaInteres.Text = "9";
                        return;

                    }
                }
                if (pkMoneda.SelectedIndex == 1)
                {
                    // For this index, 12000 matches the second tier and sets "3".
                    if (decimal.Parse(txtMontoDep.Text) >= 5000 && decimal.Parse(txtMontoDep.Text) <= 10000)
                    {
                        txt_TasaInteres.Text = "2";

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 10000.01m && decimal.Parse(txtMontoDep.Text) <= 15000)
                    {
                        txt_TasaInteres.Text = "3";

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 15000.01m && decimal.Parse(txtMontoDep.Text) <= 20000)
                    {
                        txt_TasaInteres.Text = "3.5";

                    }
                    else if (decimal.Parse(txtMontoDep.Text) >= 20000.01m && decimal.Parse(txtMontoDep.Text) <= 40000)
                    {
                        txt_TasaInteres.Text = "4";
                        return;

                    }
                }
            }
            else
            {
                txt_TasaInteres.Text = "";
            }
        }

        private void pkMoneda_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtResultado.Text = "";
            txt_TasaInteres.Text = "";
            // When the amount held text, clearing it raises TextChanged, which takes the empty
            // branch and clears the rate again.
            txtMontoDep.Text = "";
        }
    }
}
