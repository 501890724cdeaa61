/*
 * Tests the offer and demand notice view models and the two reaction view models without a WPF
 * host. The static constructor first registers a name-only type description provider for the two
 * notice view models. Zadani then builds such a view model without its constructor and gives it
 * only a notice, and Zavolej runs its private methods by name. Inzerat builds that notice with
 * dates relative to the current time and fixed departments. The tests cover the messages from the
 * Kontrola check, the bounds kept by the counter buttons, and the department rules that set
 * ChybaReakce.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using KompetencniMatice.Models;
using Nabidka.ViewModels.NabidkaVM;
using Nabidka.ViewModels.PoptavkaVM;
using Xunit;

namespace Alsadex.Tests
{
    public class NabidkaInzeratyTests
    {
        /// <summary>
        /// In a Debug build every property setter looks its name up with TypeDescriptor, which reads the
        /// types of all the view model's properties, RelayCommand&lt;Window&gt; among them, and WPF is not
        /// here. This provider answers with the property names only.
        /// </summary>
        private sealed class JmenaVlastnosti : TypeDescriptionProvider
        {
            /// <summary>
            /// TypeDescriptor keeps registrations for the whole process, so this runs once from the
            /// static constructor and gives each type its own provider.
            /// </summary>
            public static void Registrovat(params Type[] typy)
            {
                foreach (Type typ in typy)
                    TypeDescriptor.AddProvider(new JmenaVlastnosti(), typ);
            }

            /// <summary>
            /// The instance is ignored, so every object of a registered type gets the same
            /// name-only description.
            /// </summary>
            public override ICustomTypeDescriptor GetTypeDescriptor(Type typ, object instance) => new Popis(typ);

            sealed class Popis(Type typ) : CustomTypeDescriptor
            {
                /// <summary>
                /// Each public property becomes a descriptor declared as object, so the real
                /// property types are never resolved.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties() => new PropertyDescriptorCollection(
                    typ.GetProperties().Select(p => TypeDescriptor.CreateProperty(typ, p.Name, typeof(object))).ToArray());
            }
        }

        /// <summary>
        /// The static constructor runs before the first test of the class, so the providers are in
        /// place before any setter runs.
        /// </summary>
        static NabidkaInzeratyTests()
        {
            JmenaVlastnosti.Registrovat(typeof(NovaNabidkaViewModel), typeof(NovaPoptavkaViewModel));
        }

        // The constructors create RelayCommand<Window>, which needs WPF, so the checks run on a view
        // model made without its constructor, holding only the edited notice.
        static T Zadani<T>(Inzerat inzerat)
        {
            // No constructor or field initializer runs, so every other field stays at its default
            // and a test may touch only members that tolerate that.
            T vm = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            // This goes through the public setter, which in a Debug build already needs the
            // registered provider.
            typeof(T).GetProperty("NovyInzerat").SetValue(vm, inzerat);
            return vm;
        }

        static object Zavolej(object vm, string metoda, params object[] parametry)
        {
            // Only private or protected instance methods are found; callers cast the boxed return
            // value, for example to bool for Kontrola.
            return vm.GetType().GetMethod(metoda, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, parametry);
        }

        /// <summary>
        /// For example, Inzerat(7, 8) starts in 7 days and ends in 8 days. Its contact person is in
        /// department 1, and its employee is in usekZam, which is also 1 by default.
        /// </summary>
        static Inzerat Inzerat(int odZaDni, int doZaDni, int usekZam = 1)
        {
            return new Inzerat
            {
                datumOd = DateTime.Now.AddDays(odZaDni),
                datumDo = DateTime.Now.AddDays(doZaDni),
                zadavajici = new KontaktniOsoba { idUseku = 1 },
                zamestnanec = new Zamestnanec { idUseku = usekZam }
            };
        }

        /// <summary>
        /// The first three rows each break one rule: from after to, a start only 2 days ahead, and
        /// an employee in department 2 under a contact person in department 1. Kontrola returns
        /// true only for the last row, which has no message.
        /// </summary>
        [Theory]
        [InlineData(10, 8, 1, "Datum do nesmí být menší jak datum od")]
        [InlineData(2, 8, 1, "Datum od může být nastaveno nejméně 3 dny dopředu")]
        [InlineData(7, 8, 2, "Zaměstnanec nespadá pod kontaktní osobu!")]
        [InlineData(7, 8, 1, null)]
        public void KontrolaUpraveneNabidky(int odZaDni, int doZaDni, int usekZam, string chyba)
        {
            NovaNabidkaViewModel vm = Zadani<NovaNabidkaViewModel>(Inzerat(odZaDni, doZaDni, usekZam));
            vm.CasOdText = "Jiné...";
            vm.JinyCasOdText = "5:30";

            Assert.Equal(chyba == null, (bool)Zavolej(vm, "Kontrola"));
            Assert.Equal(chyba, vm.ChybaPopis);
            // The custom time reaches the notice in every row, including the rows that fail the
            // check.
            Assert.Equal("5:30", vm.NovyInzerat.casOd);
        }

        [Fact]
        public void NovaNabidkaBezZamestnanceNeprojdeKontrolou()
        {
            Inzerat inzerat = Inzerat(7, 8);
            // With no employee chosen, the dates are valid and only the employee message is
            // expected.
            inzerat.zamestnanec = null;
            NovaNabidkaViewModel vm = Zadani<NovaNabidkaViewModel>(inzerat);

            Assert.False((bool)Zavolej(vm, "Kontrola"));
            Assert.Equal("Vyberte zaměstnance", vm.ChybaPopis);
        }

        /// <summary>
        /// The counter stops at its bounds: plus from 5 stays at 5, and minus from 0 stays at 0.
        /// </summary>
        [Theory]
        [InlineData(4, "plus", 5)]
        [InlineData(5, "plus", 5)]
        [InlineData(1, "minus", 0)]
        [InlineData(0, "minus", 0)]
        public void DobaReakceZustavaMeziNulouAPeti(int dobaReakce, string operace, int vysledek)
        {
            Inzerat inzerat = Inzerat(7, 8);
            inzerat.dobaReakce = dobaReakce;
            Zavolej(Zadani<NovaNabidkaViewModel>(inzerat), "ZmenitPocetDniReakce", operace);

            Assert.Equal(vysledek, inzerat.dobaReakce);
        }

        /// <summary>
        /// A demand has no employee rule, so only the two date messages are checked.
        /// </summary>
        [Theory]
        [InlineData(10, 8, "Datum do nesmí být menší jak datum od")]
        [InlineData(2, 8, "Datum od může být nastaveno nejméně 3 dny dopředu")]
        [InlineData(7, 8, null)]
        public void KontrolaPoptavky(int odZaDni, int doZaDni, string chyba)
        {
            NovaPoptavkaViewModel vm = Zadani<NovaPoptavkaViewModel>(Inzerat(odZaDni, doZaDni));
            vm.DuvodText = "Jiné...";
            vm.JinyDuvodText = "Dovolená";

            Assert.Equal(chyba == null, (bool)Zavolej(vm, "Kontrola"));
            Assert.Equal(chyba, vm.ChybaPopis);
            Assert.Equal("Dovolená", vm.NovyInzerat.duvod);
        }

        /// <summary>
        /// Minus from 1 keeps the count at 1, and no upper bound is exercised.
        /// </summary>
        [Theory]
        [InlineData(1, "plus", 2)]
        [InlineData(2, "minus", 1)]
        [InlineData(1, "minus", 1)]
        public void PocetKopiiNeklesnePodJedna(int pocet, string operace, int vysledek)
        {
            NovaPoptavkaViewModel vm = Zadani<NovaPoptavkaViewModel>(Inzerat(7, 8));
            vm.PocetKopii = pocet;
            Zavolej(vm, "ZmenitPocetKopii", operace);

            Assert.Equal(vysledek, vm.PocetKopii);
        }

        /// <summary>
        /// Reacting from department 1, the same department as the notice's contact person, is the
        /// error case.
        /// </summary>
        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void NaNabidkuNereagujeUsekZadavajiciho(int usekReagujiciho, bool chybaReakce)
        {
            ReakceNaNabidkuViewModel vm = new ReakceNaNabidkuViewModel(Inzerat(7, 8));
            vm.Reagujici = new KontaktniOsoba { idUseku = usekReagujiciho };

            Assert.Equal(chybaReakce, vm.ChybaReakce);
        }

        [Fact]
        public void ZrusenyReagujiciNaNabidkuNeniChybou()
        {
            ReakceNaNabidkuViewModel vm = new ReakceNaNabidkuViewModel(Inzerat(7, 8));
            vm.Reagujici = new KontaktniOsoba { idUseku = 1 };
            // Clearing the reacting person clears an error that the previous value had raised.
            vm.Reagujici = null;

            Assert.False(vm.ChybaReakce);
        }

        /// <summary>
        /// The rows cover three cases. The employee is in department 3 under a reacting person from
        /// department 2. Both are in department 1, the notice's own department. Both are in
        /// department 2, which gives an empty message. ChybaReakce is true exactly when the message
        /// is not empty.
        /// </summary>
        [Theory]
        [InlineData(2, 3, "Vybraný zaměstnanec nespadá pod kontaktní osobu!")]
        [InlineData(1, 1, "Nelze zapůjčit zaměstnance na stejný úsek, na kterém pracuje!")]
        [InlineData(2, 2, "")]
        public void NaPoptavkuReagujeZamestnanecUsekuReagujiciho(int usekReagujiciho, int usekZam, string popisChyby)
        {
            ReakceNaPoptavkuViewModel vm = new ReakceNaPoptavkuViewModel(Inzerat(7, 8));
            vm.ZamestnanecNaPoptavku = new Zamestnanec { idUseku = usekZam };
            vm.Reagujici = new KontaktniOsoba { idUseku = usekReagujiciho };

            Assert.Equal(popisChyby != "", vm.ChybaReakce);
            Assert.Equal(popisChyby, vm.PopisChyby);
        }
    }
}
