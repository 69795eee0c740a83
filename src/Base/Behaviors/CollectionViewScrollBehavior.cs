/*
 * Lets a view model scroll a CollectionView by binding Position: each change of the bindable
 * property calls Rolar, which centers the item at that index. The behavior copies the view's
 * BindingContext on attach and on every later change, since a behavior does not inherit it, so the
 * Position binding resolves against the page's view model.
 */
using Xamarin.Forms;

namespace Base.Behaviors
{
    /// <summary>
    /// Scrolls the CollectionView to the index bound to Position.
    /// </summary>
    public class CollectionViewScrollBehavior : Behavior<CollectionView>
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(int), typeof(CollectionViewScrollBehavior), 0,
            propertyChanged: (bindable, antigo, novo) => ((CollectionViewScrollBehavior)bindable).Rolar());

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        private CollectionView _collectionView;

        protected override void OnAttachedTo(CollectionView bindable)
        {
            base.OnAttachedTo(bindable);
            _collectionView = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += AtualizarContexto;
        }

        protected override void OnDetachingFrom(CollectionView bindable)
        {
            bindable.BindingContextChanged -= AtualizarContexto;
            _collectionView = null;
            base.OnDetachingFrom(bindable);
        }

        private void AtualizarContexto(object sender, System.EventArgs e) => BindingContext = _collectionView.BindingContext;

        /// <summary>
        /// Before attach or after detach _collectionView is null, so a Position change then does
        /// nothing.
        /// </summary>
        private void Rolar() => _collectionView?.ScrollTo(Position, position: ScrollToPosition.Center);
    }
}
